/*
 * Holds an end-point object reference and a string, with no methods.
 */
using UnityEngine;

public class ParkingPoint : MonoBehaviour
{
    public GameObject endPoint;
    string Player = "Player";
}
