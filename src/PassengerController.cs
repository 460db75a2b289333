using UnityEngine;
using UnityEngine.AI;
public class PassengerController : MonoBehaviour
{
    NavMeshAgent agent;

    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        target = GameController.instance.taxiDoor;

    }
    Transform target;
	void Update ()
    {
        // Sets the taxi door as the destination every frame, since the taxi moves. The agent stops
        // within 0.5 units.
        agent.SetDestination(target.position);
        if (agent.remainingDistance < 0.5f)
        {
            agent.isStopped = true;
        }
    }
}
