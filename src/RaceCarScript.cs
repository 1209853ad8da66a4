/*
 * Applies the player car's trigger contacts to whichever race is selected. A waypoint adds 5 s and
 * lowers that race's static waypointCount, and a finish object sets its static finished flag; each
 * such contact disables its collider so it counts once. Contacts not claimed by a race branch fall
 * through to a second mode that adds time, destroys the waypoint and counts upward in
 * Level2Manager. Mission-tagged triggers open the mission dialog in every case.
 */
using UnityEngine;

public class RaceCarScript : MonoBehaviour {

    public string currentRace;
    public MissionManager missionManager;
    
	// Use this for initialization
	void Start ()
    {
        // Needs an object named MissionManager in the scene when this starts.
        missionManager = GameObject.Find("MissionManager").GetComponent<MissionManager>();

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Copied every frame, so a change of mission is seen by the next trigger contact.
        currentRace = MissionManager.currentSelectdMission;
    }

    void OnTriggerEnter(Collider col)
    {
        if (currentRace == "Race1")
        {
            if (col.transform.tag == "Race1Waypoint" )
            {
                Race1.timer += 5f;
                Race1.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            } else if (col.transform.name == "Race1Finish")
            {
                Debug.Log("Race 2 Finished");
                Race1.finished = true;
                col.gameObject.SetActive(false);
            }
        } else if (currentRace == "Race2" && col.transform.name == "Race2Finish")
        {
            Debug.Log("Race 2 Finished");
            Race2.finished = true;
            col.gameObject.SetActive(false);
        } else if (currentRace == "Race3")
        {
            if (col.transform.tag == "Race3Waypoint")
            {
                Race3.timer += 5f;
                Race3.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            }
            else if (col.transform.name == "Race3Finish")
            {
                Debug.Log("Race 3 Finished");
                Race3.finished = true;
                col.gameObject.SetActive(false);
            }
        } else if (currentRace == "Race4")
        {
            if (col.transform.tag == "Race4Waypoint")
            {
                Race4.timer += 5f;
                Race4.waypointCount--;
                col.gameObject.SetActive(false);
                missionManager.WaypointSound();
            }
            else if (col.transform.name == "Race4Finish")
            {
                Debug.Log("Race 4 Finished");
                Race4.finished = true;
                col.gameObject.SetActive(false);
            }
        } else if (col.transform.tag == "RaceWaypoint")
         {

            // Reached when no Race1, Race3 or Race4 mission is selected. That includes Race2
            // contacts other than its finish, since that name test is part of the Race2 condition.
            Debug.Log("PointHit");
            Level2Manager.raceTimer += 5f;
            Destroy(col.gameObject);
            Level2Manager.wayPointCount += 1;

        }
        else if (col.transform.tag == "EndFlag")
        {
            Debug.Log("GameEnd");


            Destroy(col.gameObject);
            // Example: 12 waypoints counted and then the flag sets wayPointFail; 13 or more sets
            // mission2Complete.
            if (Level2Manager.wayPointCount >= 13)
            {
                Level2Manager.mission2Complete = true;
            }
            else
            {
                Level2Manager.wayPointFail = true;
            }

        }
        if (col.transform.tag == "Mission")
        {
            Debug.Log("Entered Mission");
            missionManager.MissionDialogActive(col.gameObject);
            MissionManager.missionStart = true;
        }
       
    }
}
