/*
 * Hands the starting waypoint to the AI car controller; once the player car hits this car enough
 * times, it stops the AI driving and reports the mission complete.
 */
using UnityEngine;

public class ThiefCarController : MonoBehaviour {
 
    public int currentWaypoint = 0;
    int hitCount = 1;
    string Player = "Player";

    bool canHit = false;

    private void Start()
    {
        GetComponent<RCC_AICarController>().currentWaypoint = currentWaypoint;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag(Player))
        {
            // Since hitCount starts at 1, the first player contact ends the chase.
            hitCount--;
            if(hitCount <= 0)
            {
                GetComponent<RCC_AICarController>().enabled = false;
                GameController.instance.MissionComplete(); 
            } 
        }
    }
}
