/*
 * Downloads the catalog listing and strips its first and last characters. LitJson's JsonMapper
 * then maps the result into the global JsonData class, and the code logs the id and description.
 * Finally it downloads the entry's app_img and shows it as the sprite of the assigned Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using UnityEngine.UI;

public class JSONTest : MonoBehaviour
{
    /// <summary>
    /// Fixed JSON sample with numbers, a string, a bool, an int array, and nested objects shaped
    /// like vectors, colours, bounds, rects and a rect offset.
    /// </summary>
    const string savedJsonString = @"{
		""myInt"" : 42,
		""myString"" : ""This value has changed!"",
		""myFloat""  : 6.28318,
		""myBool""   : true,
		""myVector2"" : {
			""x"" : 8.0,
			""y"" : 8.0
		},
		""myVector3"" : {
			""x"" : 3.1415901184082,
			""y"" : 3.1415901184082,
			""z"" : 3.1415901184082
		},
		""myVector4"" : {
			""x"" : 6.28318023681641,
			""y"" : 6.28318023681641,
			""z"" : 6.28318023681641,
			""w"" : 6.28318023681641
		},
		""myQuaternion"" : {
			""x"" : 1.0,
			""y"" : 1.0,
			""z"" : 1.0,
			""w"" : 1.0
		},
		""myColor""      : {
			""r"" : 0.0,
			""g"" : 0.0,
			""b"" : 0.0,
			""a"" : 0.0
		},
		""myColor32""    : {
			""r"" : 85,
			""g"" : 127,
			""b"" : 255,
			""a"" : 0
		},
		""myBounds""     : {
			""center"" : {
				""x"" : 0.0,
				""y"" : 0.0,
				""z"" : 0.0
			},
			""size""   : {
				""x"" : 1.0,
				""y"" : 1.0,
				""z"" : 1.0
			}
		},
		""myRect""       : {
			""x"" : 10.0,
			""y"" : 10.0,
			""width"" : 25.0,
			""height"" : 25.0
		},
		""myRectOffset"" : {
			""top"" : 15,
			""left"" : 5,
			""bottom"" : 20,
			""right""  : 10
		},
		""myIntArray""   : [
			   12,
			   14,
			   16,
			   18,
			   20
			   ]
	}";

    public Image img;

	void Start ()
    {
        StartCoroutine(LoadData());

    }
    IEnumerator LoadData()
    {
        string url = "http://www.appcatalog.example/sandbox/mobileapps/apps/getCategory/?id=978";
        WWW www = new WWW(url);
        yield return www;
        string json = www.text.Substring(1, (www.text.Length - 2));
        Debug.Log(json);
        // JsonData resolves to the global class, because types in the enclosing namespace are
        // looked up before those imported by using.
        JsonData deserializedClass = JsonMapper.ToObject<JsonData>(json);
        Debug.Log(deserializedClass.id);
        Debug.Log(deserializedClass.description);
        string imageUrl = deserializedClass.app_img;
        WWW imageWWW = new WWW(imageUrl);
        yield return imageWWW;
        // The image error is not checked before the texture is used and the Image is enabled.
        Texture2D texture = imageWWW.texture;
        img.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
        string gameLink = www.text;
        img.enabled = true;
    }
}
