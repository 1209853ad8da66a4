// Stand-in for the engine's outside standard assets (third-person character, waypoint tracker,
// cameras): only the members the game's scripts call.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonUserControl : MonoBehaviour { }

    public class ThirdPersonCharacter : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        /// <summary>The waypoint the tracker is heading for; 0 is the first.</summary>
        public int progressNum;

        /// <summary>Puts the tracker back to its first waypoint.</summary>
        public void Reset()
        {
            progressNum = 0;
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    /// <summary>Named by a using in GameManager; no camera of this package is called.</summary>
    public static class CamerasPackage { }
}
