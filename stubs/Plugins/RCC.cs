// Stand-in for the car-physics asset (RCC_*): only the members the game's scripts use, with no car
// physics. The example's `speed` command sets the speed that the driver would reach.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

public class RCC_Camera : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour
{
    public int currentWaypoint;
}

public class RCC_Settings : ScriptableObject
{
    public static RCC_Settings Instance { get; } = new RCC_Settings();
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
