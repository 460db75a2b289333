/*
 * Wraps an array of JsonData entries in a single field named jsonData.
 */
using LitJson;
using UnityEngine;

public class JsonDataArray
{
    public JsonData[] jsonData;
}
