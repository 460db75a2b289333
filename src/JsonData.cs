/*
 * Plain class whose six string fields match the keys of a catalog entry.
 */
using LitJson;

public class JsonData
{
    public string id;
    public string name;
    public string description;
    public string app_img;
    public string service_id;
    public string parnet_id;

}
