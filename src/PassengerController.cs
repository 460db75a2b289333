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
        // within 0.5 units, once its path is ready (remainingDistance reads 0 before that).
        agent.SetDestination(target.position);
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
        {
            agent.isStopped = true;
        }
    }
}
