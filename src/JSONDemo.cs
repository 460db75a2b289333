/*
 * Shows one randomly chosen catalog entry as an image that can be clicked. Start launches
 * LoadGameData, which downloads a listing, cuts it into per-entry JSON objects, and maps the entry
 * at index num with JsonUtility. It then downloads that entry's app_img into the Image sprite.
 * ButtonClick opens the entry's description, but only when it parses as an absolute http, https or
 * market URI.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class JSONDemo : MonoBehaviour
{

    public int num;
    Image img;
    string gameLink;

    [System.Serializable]
    public class JsonData
    {
        public string id;
        public string name;
        public string description;
        public string app_img;
        public string service_id;
        public string parnet_id;
    }

    [System.Serializable]
    public class JsonDataArray
    {
        public List<JsonData> jsonData;
    }
    public JsonData data;

    void Start()
    {
        img = GetComponent<Image>();
        StartCoroutine(LoadGameData());
        // num is set after StartCoroutine yet is still in time, because the coroutine runs only to
        // its first yield and reads num after the download. Integer Random.Range excludes 4, so
        // num falls in 0 to 3.
        num = Random.Range(0, 4);
    }


    public void ButtonClick()
    {
        System.Uri link;
        if (System.Uri.TryCreate(data.description, System.UriKind.Absolute, out link) && IsOpenableLink(link))
        {
            Application.OpenURL(data.description);
        }
    }

    private static bool IsOpenableLink(System.Uri link)
    {
        // Uri.Scheme is lower case, so these comparisons cover any casing in the source string.
        return link.Scheme == System.Uri.UriSchemeHttp
            || link.Scheme == System.Uri.UriSchemeHttps
            || link.Scheme == "market";
    }


    IEnumerator LoadGameData()
    {
        string url = "http://www.appcatalog.example/sandbox/mobileapps/apps/getCategory/?id=978";
        WWW www = new WWW(url);
        yield return www;

        // Drops the first and last characters. For example, "[{a},{b}]" becomes "{a},{b}", which
        // splits into "{a", ",{b" and "".
        string listing = www.text.Substring(1, (www.text.Length - 2));
        string[] entries = listing.Split('}');
        entries[0] += "}";
        // Inner pieces lose their leading comma and regain the brace, giving "{a}" and "{b}" in
        // the example. The piece after the last brace is left as it is.
        for (int i = 1; i < entries.Length - 1; i++)
        {
            entries[i] = entries[i].Substring(1);
            entries[i] += "}";
            print(entries[i]);
        }

        string json = entries[num];
        data = JsonUtility.FromJson<JsonData>(json);
        string imageUrl = data.app_img;
        WWW imageWWW = new WWW(imageUrl);
        yield return imageWWW;

        if (imageWWW.error == null)
        {
            Texture2D texture = imageWWW.texture;
            // The rect covers the whole texture, and the pivot Vector2.zero is its bottom-left
            // corner; the Image is enabled only after the image downloads without error.
            img.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
            gameLink = www.text;
            img.enabled = true;
        }
    }
}
