using UnityEngine;

/// <summary>
/// The scene object "LastPlayerSighting": where the police and gangs last saw the player.
/// </summary>
public class DoneLastPlayerSighting : MonoBehaviour
{
    public Vector3 position;                                        // Public Vector3 of the last sighting.
}
