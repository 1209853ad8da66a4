/*
 * Runs a waypoint race against a 10 s countdown, with waypointCount starting at 13, while raceTime
 * counts the elapsed seconds. RaceCarScript's trigger handler extends the static timer by 5 s and
 * lowers the static waypointCount per waypoint, and sets the static finished flag at the finish
 * line. Update then does one of three things. It keeps racing, or it runs a single finish frame
 * that stores a best time under Race4Best only when no waypoint is left, or, after a timeout, it
 * fades in the failure panel on every frame. Reset restores the starting values and deactivates
 * the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Race4 : MonoBehaviour
{
    DonePlayerHealth playerHealth;
    public GameObject player;
    public GameObject mainCamera;
    public GameObject gamePanel;
    public GameObject gameOverPanel;
    public GameObject missionFinishPanel;
    public GameObject missionPanel;
    public GameObject playerControlsPanel;
    public GameObject vehicleControlsPanel;
    public bool missionStarted = false;
    public bool missionFailed = false;
    public static bool finished = false;
    /// <summary>
    /// The initializer is replaced by 13 in Start and Reset.
    /// </summary>
    public static float waypointCount = 12;
    /// <summary>
    /// Static countdown in scaled seconds, extended by the trigger handler.
    /// </summary>
    public static float timer;
    public float raceTime;
    public Text missionHeader;
    public Text missionText;
    public Text time;
    public Text bestTime;
    public Text endTime;
    public Text endBestTime;
    public Text missionCompleteHeader;
    public Text missionCompleteText;
    public Text gameOverText1;
    public Text gameOverText2;
    public float displayWaypointCount;
    /// <summary>
    /// Public, so it can be set from outside to hold back the advert calls; Advert does not change
    /// it.
    /// </summary>
    public bool adRunning;    

    void Start()
    {
        Debug.Log("On Start : Race 3");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();
        // Example: waypoints reached at 4 s and 9 s leave 10 − 9 + 2 × 5 = 11 s.
        timer = 10;
        raceTime = 0f;
        waypointCount = 13;
        if (!PlayerPrefs.HasKey("Race4Best")) //  No race time
        {
            PlayerPrefs.SetFloat("Race4Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else
        {
            // Values of 9999 s or more are the no-best placeholder; 10000 s printed as minutes and
            // seconds would read 46:40.
            if (PlayerPrefs.GetFloat("Race4Best") < 9999)
            {
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race4Best"));
                string bestTimePlayerPref = string.Format("{0:00}:{1:00}", bestTimer.Minutes, bestTimer.Seconds);
                bestTime.text = "Best: " + bestTimePlayerPref;
            }
            else
            {
                bestTime.text = "Best: --:--";
            }
        }
        adRunning = false;
        StartMission();
    }

    void Update()
    {
        // Both flags false is the timed-out state, which repeats every frame; Reset also leaves
        // them false but deactivates the object.
        if (missionStarted)
        {
            if (finished == false)
            {
                timer -= 1f * Time.deltaTime;
                raceTime += 1f * Time.deltaTime;
                displayWaypointCount = waypointCount;
                TimeSpan timeSpan = TimeSpan.FromSeconds(timer);
                string timer1 = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                time.text = timer1;

                // GameOver clears missionStarted, so this runs for a single frame.
                if (timer <= 0)
                {
                    GameOver();
                    if (!adRunning)
                    {
                        Advert();
                    }
                }
            } else
            {
                Debug.Log("Race 4 finished");
                missionStarted = false;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);
                // Half speed rather than a pause.
                Time.timeScale = 0.5f;
                // Finishing with waypoints left counts as a failed race and saves nothing.
                if (waypointCount <= 0) // All waypoints reached
                {
                    // Example: 88.4 s beats the placeholder, is stored and shows as 01:28.
                    if (raceTime < PlayerPrefs.GetFloat("Race4Best"))
                    {
                        PlayerPrefs.SetFloat("Race4Best", raceTime);
                    }
                    TimeSpan endTimeSpan = TimeSpan.FromSeconds(raceTime);
                    string endTime1 = string.Format("{0:00}:{1:00}", endTimeSpan.Minutes, endTimeSpan.Seconds);
                    endTime.text = "Time: " + endTime1;
                    missionCompleteHeader.text = "Finished";
                    missionCompleteHeader.color = Color.green;
                    missionCompleteText.text = "Race Time: " + endTime1;
                }
                else // Didn't reach all waypoints
                {
                    endTime.text = "Time: --:--";
                    missionCompleteHeader.text = "Failed Race";
                    missionCompleteHeader.color = Color.red;
                    missionCompleteText.text = "Did not get all waypoints!";
                }
                // Before any best exists, the 10000 s sentinel shows as dashes.
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race4Best"));
                string bestTimePlayerPref = string.Format("{0:00}:{1:00}", bestTimer.Minutes, bestTimer.Seconds);
                endBestTime.text = PlayerPrefs.GetFloat("Race4Best") < 9999 ? "Best: " + bestTimePlayerPref : "Best: --:--";
                missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;
            }
        } else
        {
            // Alpha gains 0.2 per real second, so the panel is opaque about 5 s after the timeout,
            // since GameOver set timeScale to 0; unlike the finish path, no advert is requested
            // here.
            if (finished == false) // Mission failed
            {
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);
                missionCompleteHeader.text = "Time Up. To Slow!";
                missionCompleteHeader.color = Color.red;
                missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.unscaledDeltaTime;
            }
        }
    }

    void GameOver()
    {     
        
        missionStarted = false;
        time.text = "00:00";
        time.color = Color.red;
        missionCompleteHeader.text = "Time Up. Must Go Faster. Try Again";
        missionCompleteHeader.color = Color.red;
        // This class never restores timeScale to 1, after this or after the finish branch's 0.5.
        Time.timeScale = 0;
        
    }

    /// <summary>
    /// Sets only the flag and texts; the countdown, raceTime and waypointCount come from Start or
    /// Reset.
    /// </summary>
    public void StartMission()
    {
        missionStarted = true;
        missionHeader.text = "Street Race 4";
        missionText.text = "Get all waypoints";
    }

    public IEnumerator FailedMission()
    {
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Clears the shared finished flag and restores child waypoints, waypointCount and raceTime.
    /// </summary>
    public void Reset()
    {
        timer = 10;
        raceTime = 0f;
        waypointCount = 13;
        missionStarted = false;
        finished = false;
        // Deactivation stops Update before the cleared flags could be read as a timeout.
        gameObject.SetActive(false);
        // Transform enumeration includes inactive direct children, so disabled waypoints are
        // switched back on.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        adRunning = false;
    }

    /// <summary>
    /// Requests an interstitial from the AdmobAd singleton.
    /// </summary>
    private void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");        
    }
}
