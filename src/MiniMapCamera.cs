/*
 * Keeps this object 30 units above the target every frame, copying its x and z, which gives a
 * top-down minimap view.
 */
using UnityEngine;

public class MiniMapCamera : MonoBehaviour
{
    public Transform target;
    Vector3 tempPos;
    private void Start()
    {
        tempPos = target.position;
    }
    private void Update()
    {
        tempPos = target.position;
        tempPos.y = target.position.y + 30f;
        transform.position = tempPos;
    }
}
