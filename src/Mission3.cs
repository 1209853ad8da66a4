using UnityEngine;
using System.Collections;
using AdmobAdLib;
using System;
using UnityEngine.UI;

/// <summary>
/// Runs the same survival loop as Mission2. While running, Update mirrors GameManager.currentTarget
/// into lastPlayerSighting and counts a mm:ss timer while health is 0 or more. On death it records
/// the longest time, freezes time, shows the game-over panel and requests an ad. Unlike Mission2,
/// Start finds the player by the Player tag instead of using the inspector reference, then seeds
/// the record and calls StartMission.
/// </summary>
public class Mission3 : MonoBehaviour {

	private DonePlayerHealth playerHealth;

	public DoneLastPlayerSighting lastPlayerSighting;
	public GameObject player;
	public GameObject gamePanel;
	public GameObject gameOverPanel;

	public GameObject missionPanel;
	public GameObject playerControlsPanel;
	public GameObject VehicleControlsPanel;

	public bool missionStarted;
	public bool missionFailed;
	public static bool finished;

	public float timer;

	public Text missionHeader;
	public Text missionText;


	public Text time;
	public Text bestTime;
	public Text endTime;
	public Text endBestTime;

	public Text missionCompleteHeader;
	public Text missionCompleteText;
	public bool adRunning;


	// Use this for initialization
	void Start () {
		Debug.Log ("On Start : Starting Mission 2 Most Wanted");
		//instant of get component
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent<DonePlayerHealth>();

		timer = 0;

		// Shares the Mission2Best key with Mission2.

		if (PlayerPrefs.HasKey ("Mission2Best") == false) {

			// A first run seeds 0, so later starts show Best: 00:00 until a longer survival is
			// saved.
			PlayerPrefs.SetFloat ("Mission2Best", 0);
			bestTime.text = "Best: --:--";
		} else {

			if (PlayerPrefs.GetFloat ("Mission2Best") < 9999) {
				TimeSpan bT = TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("Mission2Best"));
				string BestTimerFormatted = string.Format ("{0:00}:{1:00}", bT.Minutes, bT.Seconds);
				bestTime.text = "Best: " +  BestTimerFormatted;

			} else {
				bestTime.text = "Best: --:--";
			}
		}

		adRunning = false;
		StartMission ();

	}

	// Update is called once per frame
	void Update () {
		if (missionStarted == true)
		{
			//last location found player position
			lastPlayerSighting.position = GameManager.currentTarget.transform.position;


			// The run ends only when health drops below 0, not when it reaches 0.
			if (playerHealth.health >= 0) {
				timer += 1 * Time.deltaTime;
				TimeSpan time1 = TimeSpan.FromSeconds (timer);
				string timerFormatted = string.Format ("{0:00}:{1:00}", time1.Minutes, time1.Seconds);

				time.text = timerFormatted;
			} else {
				//player dies!
				missionStarted = false;
				Debug.Log ("Race2 finished");


				// The survival best is the maximum, so a longer run replaces it; Mission2 writes
				// the same key by the same rule.
				if (timer > PlayerPrefs.GetFloat ("Mission2Best")) {
					PlayerPrefs.SetFloat ("Mission2Best", timer);
				}
				// Clearing missionStarted above keeps this branch to one frame, and zero timeScale
				// halts deltaTime-driven play.
				Time.timeScale = 0;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				VehicleControlsPanel.SetActive (false);
				gameOverPanel.SetActive (true);

				TimeSpan time12 = TimeSpan.FromSeconds (timer);
				string timerFormatted2 = string.Format ("{0:00}:{1:00}", time12.Minutes, time12.Seconds);
				endTime.text = "This Time: " + timerFormatted2;


				TimeSpan bT2 = TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("Mission2Best"));
				string BestTimerFormatted2 = string.Format ("{0:00}:{1:00}", bT2.Minutes, bT2.Seconds);
				endBestTime.text = "Best Time: " + BestTimerFormatted2;
				missionCompleteHeader.text = "Mission Over";
				missionCompleteHeader.color = Color.green;
				missionCompleteText.text = "You Lasted: " + timerFormatted2;

				gameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
				if (adRunning == false)
				{
					Advert();
				}

			}


		}
	}



	//This starts mission aka starts a routine in frist update
	public void StartMission () {
		missionStarted = true;
		missionHeader.text = "Cops Most Wanted";
		missionText.text = "kill or be killed!!";

	}

	//waits three seconds
	public IEnumerator FailedMission()
	{
		yield return new WaitForSeconds(3);
	}

	//this resets mission so it can be played again.
	public void Reset()
	{
		timer = 0;
		// Start does not run again when the object is re-enabled, so a replay needs a StartMission
		// call.
		missionStarted = false;
		Mission3.finished = false;
		this.gameObject.SetActive (false);
		adRunning = false;
	}


	//ad func
	void Advert()
	{

		AdmobAd.Instance().LoadInterstitialAd();

		Debug.Log ("Advert");
	}


}
