// Stand-in for the outside vehicle asset (car and motorcycle controllers, car camera): only the
// members the game's scripts call. It drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool engineRunning;

    /// <summary>Starts a stopped engine and stops a running one.</summary>
    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance;
    public float height;
    public float heightOffset;
}

public class RCCAICarController : MonoBehaviour { }

public class RMCRealisticMotorcycleController : MonoBehaviour { }
