/*
 * Wraps a List of JsonData entries in a single field named jsonData.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class JsonDataList
{
    public List <JsonData> jsonData;
}
