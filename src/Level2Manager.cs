using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Runs a 20-second waypoint race. Update counts the race clock down, shows it as mm:ss, and ends
/// the run on time-out, on the static wayPointFail flag, or on the static mission2Complete flag.
/// Failure goes through GameOver, which freezes time and loads an ad once. Success goes through
/// GameComplete, which pays the reward once.
/// </summary>
public class Level2Manager : MonoBehaviour {

	public Text mission1;
	public Text gameOverReason;



	public Slider distanceSlider;
	public Image slider;
	public Transform player;
	public float distance;
	public float actualDistance;
	public static float raceTimer;
	public Text raceTime;
	public string timerFormatted;

	public bool gameOver;
	public bool gameEnding;
	public static bool wayPointFail;
	bool gameComplete;
	public GameObject gameOverPanel;
	public GameObject gamePanel;
	public GameObject missionCompletePanel;

	public Transform greyCar;
	public GameObject cameraHotel;

	public float timer;
	public bool runningAdvert;

	public static bool vanEnd;

	public GameObject parkArrow;
	public GameObject parkArrow2;

	public static bool mission2Complete;

	public static int wayPointCount;



	// Use this for initialization
	void Start () {
		mission1.text = "Race through the waypoints to get to the finish line. REWARD = G$2000";

		timer = 0;
		runningAdvert = false;
		mission2Complete = false;

		Time.timeScale = 1f;

		raceTimer = 20;
		wayPointCount = 0;
		wayPointFail = false;
		gameEnding = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (!gameOver) {
			timer += 1 * Time.deltaTime;



		}

		if (timer > 2) {
			gamePanel.SetActive (true);
			Destroy (cameraHotel);
		}



		// The clock keeps counting after game over, but with timeScale at 0 deltaTime is 0, so the
		// clock holds.
		raceTimer -= 1 * Time.deltaTime;


		// gameEnding makes the time-out branch fire only once.
		if (raceTimer <= 0 && !gameEnding) {
			gameEnding = true;
			gameOverReason.text = "Out of time. Must go faster";
			GameOver ();	
		}

		// This branch has no one-shot flag, so GameOver repeats every frame while the flag stays
		// set; runningAdvert limits the ad load to the first call.
		if (wayPointFail) {
			gameOverReason.text = "Did not get all waypoints. Try Again!";
			GameOver ();
		}


		TimeSpan raceT = TimeSpan.FromSeconds (raceTimer);

		// Minutes and Seconds are whole components, so 12.7 seconds shows as 00:12.
		timerFormatted = string.Format ("{0:00}:{1:00}", raceT.Minutes, raceT.Seconds);

		raceTime.text = timerFormatted;


		if (mission2Complete) {

			GameComplete ();
		}
	}


	void GameOver()
	{
		gameOver = true;
		Time.timeScale = 0;
		gameOverPanel.SetActive (true);
		Debug.Log ("Gameover");

	
		if (runningAdvert == false) {
			Debug.Log ("runningAd");
			runningAdvert = true;
			Advert ();
		}
	}

	void Advert()
	{

		AdmobAd.Instance().LoadInterstitialAd();

		Debug.Log ("Advert");
	}

	void GameComplete()
	{
		// The gameComplete flag stops the reward from being paid again on later frames, because
		// mission2Complete stays true.
		if (!gameComplete) {
			gameComplete = true;
			mission1.text = "Mission Complete";
			missionCompletePanel.SetActive (true);
			Time.timeScale = 0;
			// A missing Money key reads as 0, so the first reward stores 2000.
			int moneyO = PlayerPrefs.GetInt ("Money");
			moneyO += 2000;
			PlayerPrefs.SetInt ("Money", moneyO);

		}

	}



}
