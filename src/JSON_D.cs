/*
 * Serializes an empty nested JsonData through a pretty-printing LitJson writer. It then downloads
 * the catalog listing, maps it as an array, and logs the id of the first entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class JSON_D : MonoBehaviour
{
	void Start ()
    {
        StartCoroutine(LoadGameData());
    }
	
    
	IEnumerator LoadGameData()
    {
        // The nested JsonData declared below is used here, since nested types take precedence over
        // LitJson's type of the same name.
        JsonData serializedClass = new JsonData();

        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = true;
        JsonMapper.ToJson(serializedClass, writer);

        string url = "http://www.appcatalog.example/sandbox/mobileapps/apps/getCategory/?id=978";
        WWW www = new WWW(url);
        yield return www;
        string json = www.text;
        Debug.Log(json);
        // The response is a listing, an array, so its first entry is mapped.
        JsonData deserializedClass = JsonMapper.ToObject<JsonData[]>(json)[0];
        Debug.Log(deserializedClass.id);
    }

    /// <summary>
    /// Has six string fields that match the keys of a catalog entry.
    /// </summary>
    public class JsonData
    {
        public string id;
        public string name;
        public string description;
        public string app_img;
        public string service_id;
        public string parnet_id;
    }
}
