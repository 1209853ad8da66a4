/*
 * Runs a waypoint race against a 10 s countdown while raceTime counts the elapsed seconds.
 * RaceCarScript's trigger handler adds 5 s and lowers the static waypointCount for each waypoint,
 * and sets the static finished flag at the finish line. Update moves through three states: racing,
 * a single finish frame that saves the best time under Race3Best only if no waypoint is left, and
 * a repeating timed-out frame that fades in the failure panel. Advert sets adRunning, so each run
 * requests at most one interstitial until Start or Reset clears the flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Race3 : MonoBehaviour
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
    /// Start and Reset both set this to 12; 0 or below on finishing means every waypoint was
    /// collected.
    /// </summary>
    public static float waypointCount = 12;
    /// <summary>
    /// Static countdown in scaled seconds, so the trigger handler can extend it.
    /// </summary>
    public static float timer;
    /// <summary>
    /// Elapsed seconds of the run; this is what is stored as the best time.
    /// </summary>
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
    bool adRunning;

    void Start()
    {
        Debug.Log("On Start : Race 3");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();
        // Example: a first waypoint reached at 4 s leaves 10 − 4 + 5 = 11 s.
        timer = 10;
        raceTime = 0f;
        waypointCount = 12;
        if (!PlayerPrefs.HasKey("Race3Best")) //  No race time
        {
            PlayerPrefs.SetFloat("Race3Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else
        {
            // The 10000 s placeholder written for a missing key must not be formatted: with hours
            // dropped it would read 46:40.
            if (PlayerPrefs.GetFloat("Race3Best") < 9999)
            {
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race3Best"));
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
        // Both flags false is the timed-out state; Reset deactivates the object, so Update is not
        // running when Reset leaves them false.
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

                // GameOver clears missionStarted, so this runs for one frame and Advert is
                // requested once.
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
                // Runs once after finish, since missionStarted is cleared; the panel is shown at
                // full alpha.
                Debug.Log("Race 3 finished");                
                missionStarted = false;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);
                // Half speed rather than a pause.
                Time.timeScale = 0.5f;
                // Finishing with waypoints left shows a failed race and keeps the old best.
                if (waypointCount <= 0) // All waypoints reached
                {
                    // Example: 95.5 s beats the placeholder, is saved and shows as 01:35.
                    if (raceTime < PlayerPrefs.GetFloat("Race3Best"))
                    {
                        PlayerPrefs.SetFloat("Race3Best", raceTime);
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
                // If no best time exists yet, the 10000 s sentinel shows as dashes.
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race3Best"));
                string bestTimePlayerPref = string.Format("{0:00}:{1:00}", bestTimer.Minutes, bestTimer.Seconds);
                endBestTime.text = PlayerPrefs.GetFloat("Race3Best") < 9999 ? "Best: " + bestTimePlayerPref : "Best: --:--";
                missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;
            }
        } else
        {
            // This state is reached after a timeout; the panel fades in unscaled time, since
            // GameOver set timeScale to 0.
            if (finished == false) // Mission failed
            {
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);
                missionCompleteHeader.text = "Time Up. To Slow!";
                missionCompleteHeader.color = Color.red;
                // Alpha gains 0.2 per real second, so the panel is opaque about 5 s after the
                // timeout; the header set here replaces GameOver's each frame.
                missionFinishPanel.GetComponent<CanvasGroup>().alpha += 0.2f * Time.unscaledDeltaTime;
                // After a timeout the countdown branch has already set adRunning through Advert,
                // so this guard normally stays closed.
                if (!adRunning)
                {
                    Advert();
                }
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
        // No code in this class sets timeScale back to 1, here or after the finish branch's 0.5.
        Time.timeScale = 0;

    }

    /// <summary>
    /// Sets only the flag and texts; the countdown, raceTime and waypointCount must already have
    /// been set by Start or Reset.
    /// </summary>
    public void StartMission()
    {
        missionStarted = true;
        missionHeader.text = "Street Race 3";
        missionText.text = "Get all waypoints";
    }

    public IEnumerator FailedMission()
    {
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Re-enables the child waypoints for the next run and restores waypointCount and raceTime
    /// as in Start; the shared finished flag is cleared here.
    /// </summary>
    public void Reset()
    {
        timer = 10;
        raceTime = 0f;
        waypointCount = 12;
        missionStarted = false;
        finished = false;
        // Deactivating stops Update, so the failed branch cannot run while both flags are false.
        gameObject.SetActive(false);
        // Transform enumeration covers direct children, inactive ones included, so disabled
        // waypoints are switched back on.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        adRunning = false;
    }
    private void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        adRunning = true;
        Debug.Log("Advert");
    }
}
