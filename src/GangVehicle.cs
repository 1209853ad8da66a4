using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries gang members to a stop zone, then unloads them and points the police or gang search at
/// the player's last known position.
/// </summary>
public class GangVehicle : MonoBehaviour
{
    GameObject gangClone1;                                          // Get Gang Clone
    GameObject gangClone2;                                          // Get Gang Clone
    GameObject gangClone3;                                          // Get Gang Clone
    GameObject gangClone4;                                          // Get Gang Clone

    public GameObject gangCharacterPrefab;                          // Public GameObject refferew to gang character prefab
    public GameObject gangCharacterPrefab2;                         // Public GameObject refferew to gang character prefab

    public DoneLastPlayerSighting lastPlayerSighting;               // Public refference refference for DoneLastPlayerSighting Script.

    public Transform otherDoorSpawn;                                // Public Transform refference for second door to get out off.
    public Transform frontDoorSpawn;                                // Public Transform refference for front door to get out off.

    public GameObject driver;                                       // Driver Reffernec GameObject.

    bool charactersSpawned;                                        // Bool used to stop characters spawning more than once.

    void Start()
    {
        frontDoorSpawn = transform.FindChild("DoorSpawn");          // Set front door spawn
        otherDoorSpawn = transform.FindChild("SpawnPoint");         // Set other door spawn
        charactersSpawned = false;                                   // Set charactersSpawned to false.
        // The scene needs an object named "LastPlayerSighting"; otherwise Find returns null and
        // this line throws.
        lastPlayerSighting = GameObject.Find("LastPlayerSighting").GetComponent<DoneLastPlayerSighting>(); // Set Last player sighting refference.
    }

    void OnTriggerEnter(Collider col)                               // Collison Trigger
    {
        // The flag is set inside the coroutine as soon as it starts, so touching other stop zones
        // later does not unload the gang again.
        if (col.transform.tag == "StopZone" && !charactersSpawned)  // If vehicle hits a stop zone and the character havent spawned yet..
        {
            StartCoroutine(AtDestination());                        // Start At destination Coroutine
        }
    }

    IEnumerator AtDestination() 
    {
        charactersSpawned = true;                                   // Stop Coroutine from starting again.

        // The target is captured when the vehicle arrives, not when the gang members appear four
        // seconds later.
        lastPlayerSighting.position = GameManager.currentTarget.transform.position;
        yield return new WaitForSeconds(4);

        Debug.Log("Spawning Character 1");
        gangClone1 = Instantiate(gangCharacterPrefab, frontDoorSpawn.position , Quaternion.identity) as GameObject; // Spawn player 1 out driver door.
        // The driver is removed in the same frame the first gang member appears, so the driver
        // looks like they stepped out.
        Destroy(driver);        
        yield return new WaitForSeconds(.5f);

        // The vehicle has no "SpawnPoint" child in that case, so only one gang member comes out.
        if (otherDoorSpawn) {
            gangClone2 = Instantiate(gangCharacterPrefab2, otherDoorSpawn.position, Quaternion.identity) as GameObject; // Spawn player 2 out other doors.

        }
    }
}
