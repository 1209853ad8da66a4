/*
 * Starts a rival gang encounter: one gang vehicle is spawned at once and a second five seconds
 * later. When a Player-tagged object exists, the last-player-sighting position is set to
 * GameManager.currentTarget, and two narrative panels are shown until the second spawn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

public class RivalGang1 : MonoBehaviour
{
    DonePlayerHealth playerHealth;
    public DoneLastPlayerSighting lastPlayerSighting;
    public GameObject player;
    public GameObject gangVehiclePrefab;

    GameObject vehicleClone1;
    GameObject vehicleClone2;
    GameObject vehicleClone3;
    GameObject vehicleClone4;

    public Transform spawn1;
    public Transform spawn2;
    public Transform spawn3;
    public Transform spawn4;

    bool vehicle1Arrived;
    bool vehicle2Arrived;
    bool vehicle3Arrived;
    bool vehicle4Arrived;

    public GameObject rivalPanel;

    public GameObject gangPanel;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Starting Rival Gang");
        player = GameObject.FindGameObjectWithTag("Player");
        // Start car spawn with delay routine
        StartCoroutine("SpawnGangVehicles");
        // By now the coroutine has run up to its first yield, so the first vehicle already exists
        // when the panels are shown.
        if (player) // If player is around then update the LPS target transform
        {
            lastPlayerSighting.position = GameManager.currentTarget.transform.position;
            rivalPanel.SetActive(true);
            gangPanel.SetActive(true);
        }
    }

    IEnumerator SpawnGangVehicles()
    {
        // Spawn 1st vehicle.
        vehicleClone1 = Instantiate(gangVehiclePrefab, spawn1.position, Quaternion.identity) as GameObject;
        // Wait then clear narrative panel
        yield return new WaitForSeconds(5f);
        // The wait uses scaled time, so it lasts longer in real time while timeScale is below 1
        // and stalls at 0.
        rivalPanel.SetActive(false);
        gangPanel.SetActive(false);
        // Spawn 2nd vehicle
        vehicleClone2 = Instantiate(gangVehiclePrefab, spawn2.position, Quaternion.identity) as GameObject;

    }

}
