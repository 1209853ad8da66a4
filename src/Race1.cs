/*
 * Runs a timed waypoint race with a countdown that starts at 15 s, while raceTime counts the
 * elapsed seconds. RaceCarScript's trigger handler drives it through the static timer,
 * waypointCount and finished fields: each Race1 waypoint adds 5 s and lowers the count, and the
 * finish line sets finished. Update treats missionStarted and finished as three states. These are
 * racing, a single finish frame that saves a best time under Race1Best only when no waypoint is
 * left, and a repeating timed-out frame that fades in the failure panel. Reset restores the
 * starting numbers and deactivates the object for the next run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Race1 : MonoBehaviour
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
    /// <summary>
    /// Static, so RaceCarScript can set it without a reference; it persists while the object is
    /// inactive and is cleared only by Reset in this class.
    /// </summary>
    public static bool finished = false;
    public static float waypointCount = 10; //10           
    /// <summary>
    /// Seconds left on the countdown; it runs on scaled time, so it stops advancing whenever
    /// timeScale is 0.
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
    bool adRunning;

    void Start()
    {
        Debug.Log("On Start : Race 1");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();
        // Example: three waypoints reached by the 10 s mark leave 15 − 10 + 3 × 5 = 20 s on the
        // clock.
        timer = 15f; //15f          
        raceTime = 0f;        
        waypointCount = 13;  //13
        // A missing key is replaced by 10000 s as a no-best-yet value, so the first full run
        // shorter than that always becomes the best.
        if (!PlayerPrefs.HasKey("Race1Best")) //  No race time
        {
            PlayerPrefs.SetFloat("Race1Best", 10000) ;
            bestTime.text = "Best: --:--";
        }
        else
        {
            // The placeholder must not be formatted: 10000 s is 2 h 46 min 40 s, and with only
            // Minutes and Seconds printed it would read 46:40.
            if (PlayerPrefs.GetFloat("Race1Best") < 9999)
            {
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race1Best"));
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
        // Both flags false is the timed-out state; Reset also leaves them false but deactivates
        // the object first, so Update never sees that case after a reset.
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

                // Tested after the decrement, so the frame that crosses zero ends the run;
                // GameOver clears missionStarted and later frames go to the timed-out branch.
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
                // This branch runs once, since it clears missionStarted: the best time is saved
                // and the panel shown at full alpha.
                Debug.Log("Race 1 finished");
                
                missionStarted = false;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);
                // Half speed rather than a pause.
                Time.timeScale = 0.5f;
                // Reaching the finish with waypoints still left counts as a failed race and saves
                // no best time.
                if (waypointCount <= 0) // All waypoints reached
                {
                    if (raceTime < PlayerPrefs.GetFloat("Race1Best"))
                    {
                        PlayerPrefs.SetFloat("Race1Best", raceTime);
                    }
                    TimeSpan endTimeSpan = TimeSpan.FromSeconds(raceTime);
                    string endTime1 = string.Format("{0:00}:{1:00}", endTimeSpan.Minutes, endTimeSpan.Seconds);
                    endTime.text = "Time: " + endTime1;

                    missionCompleteHeader.text = "Finished";
                    missionCompleteHeader.color = Color.green;
                    missionCompleteText.text = "Race Time: " + endTime1;
                } else // Didn't reach all waypoints
                {
                    endTime.text = "Time: --:--";
                    missionCompleteHeader.text = "Failed Race";
                    missionCompleteHeader.color = Color.red;
                    missionCompleteText.text = "Did not get all waypoints!"; 
                }
                // Before any best exists, the 10000 s sentinel shows as dashes, as in Start.
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race1Best"));
                string bestTimePlayerPref = string.Format("{0:00}:{1:00}", bestTimer.Minutes, bestTimer.Seconds);
                endBestTime.text = PlayerPrefs.GetFloat("Race1Best") < 9999 ? "Best: " + bestTimePlayerPref : "Best: --:--";               
                missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;
                if (!adRunning)
                {
                    Advert();
                }                
            }
        } else
        {
            // Entered every frame after a timeout; alpha gains 0.2 per real second, so the panel
            // is opaque about 5 s later, and the header set here replaces the one GameOver wrote.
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

    /// <summary>
    /// Stops the race and freezes time; the failed branch fades the panel in unscaled time.
    /// </summary>
    void GameOver()
    {             
        missionStarted = false;
        time.text = "00:00";
        time.color = Color.red;
        missionCompleteHeader.text = "Time Up. Must Go Faster. Try Again";
        missionCompleteHeader.color = Color.red;
        // Nothing in this class sets timeScale back to 1, either after this or after the finish
        // branch's 0.5.
        Time.timeScale = 0;

    }

    /// <summary>
    /// Sets only the flag and the texts; the countdown, raceTime and waypointCount come from Start
    /// or Reset, so one of those must have run first.
    /// </summary>
    public void StartMission()
    {
        missionStarted = true;
        missionHeader.text = "Street Race 1";
        missionText.text = "Get all waypoints";
    }

    public IEnumerator FailedMission()
    {
        yield return new WaitForSeconds(3f);      
    }

    /// <summary>
    /// Deactivates this race and re-enables its child waypoints so the next run starts with all of
    /// them, its countdown, race time and waypoint count as in Start.
    /// </summary>
    public void Reset()
    {
        timer = 15f; //15f;
        raceTime = 0f;
        waypointCount = 13;
        missionStarted = false;
        finished = false;
        gameObject.SetActive(false); 
        adRunning = false;
        // Enumerating a Transform yields its direct children, inactive ones included, so waypoints
        // the trigger handler switched off are found and re-enabled.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        adRunning = false;
    }

    private void Advert() {
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");        
    }
}
