using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene object "MissionManager": a "Mission" trigger opens the dialog, and its start button
/// activates the mission object of the same name. The missions stay inactive until chosen.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public static string currentSelectdMission;                     // Name of the chosen mission, "Mission1" to "Race4".
    public static bool missionStart;                                // Static bool set by the callers.
    public GameObject missionDialog;                                // Public GameObject refference to the mission dialog.
    public Text missionNameText;                                    // Public Text showing the chosen mission in the dialog.
    public GameObject[] missions;                                   // The Mission1-3 and Race1-4 objects.
    public GameObject waypointSoundPrefab;                          // Public GameObject refference to the waypoint sound.
    GameObject waypointSoundClone;                                  // GameObject that stores the spawned sound.

    public void MissionDialogActive(GameObject mission)
    {
        currentSelectdMission = mission.name;                       // The trigger is named after its mission.
        missionNameText.text = currentSelectdMission;
        missionDialog.SetActive(true);
    }

    public void StartSelectedMission()                              // Called by the dialog's start button.
    {
        foreach (GameObject mission in missions)
        {
            if (mission.name == currentSelectdMission)
            {
                mission.SetActive(true);                            // Its Start calls StartMission the first time,
                mission.SendMessage("StartMission");                // and this starts it again after its Reset.
            }
        }
        missionDialog.SetActive(false);
    }

    public void WaypointSound()
    {
        waypointSoundClone = Instantiate(waypointSoundPrefab, transform.position, transform.rotation) as GameObject;
    }
}
