// Stand-in for the minimap marker asset: there is no minimap, so hiding a marker prints it.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public void hide() => Debug.Log("MapMarker: " + name + " leaves the minimap");
}
