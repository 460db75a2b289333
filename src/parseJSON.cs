/*
 * Plain class with six string fields matching the keys of a catalog entry.
 */
using UnityEngine;

public class parseJSON{
	public string id;
	public string name;
	public string description;
	public string app_img;
	public string service_id;
	public string parnet_id;
}
