/*
 * Times a point-to-point race by counting up from zero until RaceCarScript's trigger handler sets
 * the static finished flag at the finish line. The next Update then runs its finish branch once.
 * That branch stores the time under Race2Best in PlayerPrefs if it is lower, pauses the game with
 * timeScale 0 and shows the result panel. There is no countdown, waypoint count or failure path,
 * so Update does nothing once missionStarted is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Race2 : MonoBehaviour
{
    DonePlayerHealth playerHealth;
    public GameObject player;
    public GameObject gamePanel;
    public GameObject missionFinishPanel;
    public GameObject missionPanel;
    public GameObject playerControlsPanel;
    public GameObject vehicleControlsPanel;
    public bool missionStarted = false;
    public bool missionFailed = false;
    /// <summary>
    /// Static so the trigger handler can set it; cleared only by Reset in this class.
    /// </summary>
    public static bool finished = false;
    public float timer;
    public Text missionHeader;
    public Text missionText;
    public Text time;
    public Text bestTime;
    public Text endTime;
    public Text endBestTime;
    public Text missionCompleteHeader;
    public Text missionCompleteText;
    bool adRunning;

    void Start()
    {
        Debug.Log("On Start : Starting Multi Storey Race");
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<DonePlayerHealth>();
        timer = 0f;
        // 10000 s stands for no best yet, and anything from 9999 s up prints as dashes, because
        // 10000 s formatted as minutes and seconds would read 46:40.
        if (!PlayerPrefs.HasKey("Race2Best")) //  No race time
        {
            PlayerPrefs.SetFloat("Race2Best", 10000);
            bestTime.text = "Best: --:--";
        }
        else
        {
            if (PlayerPrefs.GetFloat("Race2Best") < 9999)
            {
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race2Best"));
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
        if (missionStarted)
        {
            if (finished == false)
            {
                timer += 1f * Time.deltaTime;
                TimeSpan timeSpan = TimeSpan.FromSeconds(timer);
                string timer1 = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                time.text = timer1;
            } else
            {
                // Cleared first so this branch runs once per finish.
                missionStarted = false;
                Debug.Log("Race2 finished");
                // Example: an 83.2 s run beats the 10000 s placeholder, is saved and is shown as
                // 01:23.
                if (timer < PlayerPrefs.GetFloat("Race2Best"))
                {
                    PlayerPrefs.SetFloat("Race2Best", timer);
                }
                // This class never sets timeScale back to 1.
                Time.timeScale = 0;
                gamePanel.SetActive(false);
                missionPanel.SetActive(false);
                playerControlsPanel.SetActive(false);
                vehicleControlsPanel.SetActive(false);
                missionFinishPanel.SetActive(true);                
                TimeSpan timeSpan = TimeSpan.FromSeconds(timer);
                string endTime1 = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                endTime.text = "Time: " + endTime1;
                TimeSpan bestTimer = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Race2Best"));
                string bestTimePlayerPref = string.Format("{0:00}:{1:00}", bestTimer.Minutes, bestTimer.Seconds);
                // No placeholder check is needed after a normal run, since the best was just
                // compared with timer and is at most its value.
                endBestTime.text = "Best: " + bestTimePlayerPref;
                missionCompleteHeader.text = "Finished";
                missionCompleteHeader.color = Color.green;
                missionCompleteText.text = "Race Time: " + endTime1;
                missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;
                if (!adRunning)
                {
                    Advert();
                }
            }
        }        
    }

    private void Advert()
    {
        AdmobAd.Instance().LoadInterstitialAd();
        Debug.Log("Advert");
    }

    public void StartMission()
    {
        missionStarted = true;
        missionHeader.text = "Carpark Race";
        missionText.text = "Get to the top!";
    }

    public IEnumerator FailedMission()
    {
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Puts back only the timer and flags and deactivates the object; unlike the waypoint races,
    /// child objects are not re-enabled.
    /// </summary>
    public void Reset()
    {
        timer = 0f;
        missionStarted = false;
        finished = false;
        gameObject.SetActive(false);
        adRunning = false;
       
    }

}
