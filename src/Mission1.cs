using UnityEngine;
using UnityStandardAssets.Utility;
using UnityEngine.UI;
using System;
using AdmobAdLib;

/// <summary>
/// Drives the multi-stage van mission. Start caches the van's pose, seeds the best-time record and
/// calls StartMission, which sets stage 1. While missionStarted is set, Update advances a run
/// timer, enforces a distance band between the van and GameManager.currentTarget, and turns the
/// static mission1Stage into objective text and waypoints. Mission1Waypoints triggers write stages
/// 2, 3, 4 and 6, and Update moves to stage 5 once every soldier's Animator reports Dead. Failure,
/// death and completion each clear missionStarted and freeze time, so each of those branches runs
/// once; Reset restores the van and deactivates this object for a replay.
/// </summary>
public class Mission1 : MonoBehaviour {

	public GameObject player;
	public Text mission1;
	public Text gameOverReason;

	public Slider distanceSlider;
	public Image slider;
	public Transform yellowVan;
	public Vector3 vanStartPos;
	public Quaternion vanStartRot;
	public float distance;
	public float actualDistance;

	public bool gameOver;
	public GameObject gameOverPanel;
	public GameObject gamePanel;

	public GameObject missionCompletePanel;
	public GameObject missionFinishPanel;

	public float timer;

	public static bool vanEnd;

	public GameObject waypoint1;
	public GameObject waypoint2;
	public GameObject waypoint3;

	/// <summary>
	/// The field is static so that Mission1Waypoints can set it without a reference to this
	/// component.
	/// </summary>
	public static int mission1Stage;

	private DonePlayerHealth playerHealth;
	public GameObject missionPanel;
	public GameObject playerControlsPanel;
	public GameObject VehicleControlsPanel;


	public bool missionStarted;
	public bool missionFailed;
	public static bool finished;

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


	public GameObject soldier1;
	public GameObject soldier2;
	public GameObject soldier3;
	public GameObject soldier4;

	public bool soldier1Dead;
	public bool soldier2Dead;
	public bool soldier3Dead;
	public bool soldier4Dead;
	bool adRunning;



	// Use this for initialization
	void Start () {
		Debug.Log ("On Start : Starting Mission 2 Most Wanted");
		//instant of get component
		playerHealth = player.GetComponent<DonePlayerHealth>();
		mission1Stage = 0;

		vanEnd = false;
		vanStartPos = yellowVan.position;
		vanStartRot = yellowVan.rotation;


		if (PlayerPrefs.HasKey ("Mission1Best") == false) {

			// 10000 is above the 9999 threshold used below, so an unset record shows --:-- and any
			// real finish time beats it at stage 6.
			PlayerPrefs.SetFloat ("Mission1Best", 10000);
			bestTime.text = "Best: --:--";
		} else {

			if (PlayerPrefs.GetFloat ("Mission1Best") < 9999) {
				TimeSpan bT = TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("Mission1Best"));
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
		
		//if mission started, check which stage mission is at.
		if (missionStarted) {

			if (!gameOver) {
				timer += 1 * Time.deltaTime;
				//formatted timer
				TimeSpan time1 = TimeSpan.FromSeconds (timer);
				string timerFormatted = string.Format ("{0:00}:{1:00}", time1.Minutes, time1.Seconds);

				time.text = timerFormatted;



				if (yellowVan && mission1Stage < 3) {
					// The distance is measured from GameManager.currentTarget, not from player, so
					// the band follows whatever that field points at.
					distance = Vector3.Distance (yellowVan.position, GameManager.currentTarget.transform.position);
					// The band works the same as the slider: a raw distance under 50 or over 100
					// turns it red, and 25 or less or 125 or more sets gameOver. For example, a
					// raw distance of 130 gives 105 and fails with the lost-him reason.
					actualDistance = distance - 25;
				
					distanceSlider.value = actualDistance;
				
					if (actualDistance < 25 || actualDistance > 75) {
						slider.color = Color.red;
					} else {
						slider.color = Color.green;
					}
				
					if (actualDistance <= 0 || actualDistance >= 100) {
						gameOver = true;

					}
				} else {
					slider.enabled = false;  //disable slider if at stage 3 and greater and also sets it to the middle value.
					distanceSlider.value = 50;

				}


			} else if (gameOver) {

				// Clearing missionStarted stops all of Update after this frame, so the fail panel
				// and the ad are set up once.
				missionStarted = false;

				Debug.Log ("Mission1 Failed");
				Time.timeScale = 0;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				missionFinishPanel.SetActive (true);

				// A fail with a raw distance under 50 can only come from the close side of the
				// band, so this picks the spooked reason.
				if (distance < 50) {
					missionCompleteText.text = "You got too close and spooked the driver!";

				} else {
					missionCompleteText.text = "You lost him. Try and keep up!";
				}

				missionCompleteHeader.text = "Mission Failed";
				missionCompleteHeader.color = Color.red;
			
				// Shown at full alpha, since this branch runs once with timeScale at 0.
				missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;
				if (adRunning == false)
				{
					
					Advert();
				}

		
			
			}

			//if mission player dies
			if (playerHealth.health <= 0) {
				missionStarted = false;
				Time.timeScale = 0;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				gameOverPanel.SetActive (true);

				gameOverText1.text = "You died!";
				gameOverText1.color = Color.red;
		
				gameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
			}


			//STAGE 1
			if (mission1Stage == 1) {
				missionText.text = "Follow the Van";
				waypoint1.SetActive (true);
			}//STAGE 2
			else if (mission1Stage == 2) {
				missionText.text = "Stop in the zone & get out of car";
			}//STAGE 3
			else if (mission1Stage == 3) {
				missionText.text = "Enter the yard";
				waypoint1.SetActive (false);
				waypoint2.SetActive (true);
			}//STAGE 4
			else if (mission1Stage == 4) {
				missionText.text = "Take out the soldiers";
				waypoint1.SetActive (false);
				waypoint2.SetActive (false);
				// These values are read every frame while at stage 4. The stage advances only when
				// all four Dead parameters are true.
				soldier1Dead = soldier1.GetComponent<Animator>().GetBool("Dead");
				soldier2Dead = soldier2.GetComponent<Animator>().GetBool("Dead");
				soldier3Dead = soldier3.GetComponent<Animator>().GetBool("Dead");
				soldier4Dead = soldier4.GetComponent<Animator>().GetBool("Dead");

				if(soldier1Dead && soldier2Dead && soldier3Dead && soldier4Dead)
				{
					
					mission1Stage = 5;
				}							

			}//STAGE 5
			else if (mission1Stage == 5) {
				missionText.text = "Get the van and drive out of there!";
				waypoint3.SetActive (true);

			}//MISSION COMPLETE
			else if(mission1Stage == 6) {
				missionStarted = false;
				Debug.Log ("Mission 1 Complete");
				// Lower is better here, so the stored record only ever drops.
				if (timer < PlayerPrefs.GetFloat ("Mission1Best")) {
					PlayerPrefs.SetFloat ("Mission1Best", timer);
				}
				Time.timeScale = 0;
				gamePanel.SetActive (false);
				missionPanel.SetActive (false);
				playerControlsPanel.SetActive (false);
				VehicleControlsPanel.SetActive (false);
				missionFinishPanel.SetActive (true);

				TimeSpan time12 = TimeSpan.FromSeconds (timer);
				string timerFormatted2 = string.Format ("{0:00}:{1:00}", time12.Minutes, time12.Seconds);
				endTime.text = "Time: " + timerFormatted2;


				TimeSpan bT2 = TimeSpan.FromSeconds (PlayerPrefs.GetFloat ("Mission1Best"));
				string BestTimerFormatted2 = string.Format ("{0:00}:{1:00}", bT2.Minutes, bT2.Seconds);
				endBestTime.text = "Best Mission Time: " +  BestTimerFormatted2;
				missionCompleteHeader.text = "Mission 1 Complete";
				missionCompleteHeader.color = Color.green;
				missionCompleteText.text = "Mission Time: " + timerFormatted2;

				missionFinishPanel.GetComponent<CanvasGroup>().alpha = 1;

			}
		
		}
	}



	//This starts missin aka starts a routine in frist update
	public void StartMission () {
		// Stage 1 makes Update activate waypoint1 on the next frame.
		missionStarted = true;
		mission1Stage = 1;
		missionHeader.text = "White Van Man";
		missionText.text = "Follow the Van";

	}

	//this resets mission so it can be played again.
	public void Reset()
	{
		Debug.Log ("Resetting Mission1");
		timer = 0;
		missionStarted = false;
		Mission1.finished = false;
		gameOver = false;

		// Stage 0 matches no branch in Update, and missionStarted is false as well, so nothing
		// advances until StartMission runs again.
		mission1Stage = 0;
		yellowVan.gameObject.SetActive (true);
		yellowVan.position = vanStartPos;
		yellowVan.rotation = vanStartRot;
		// The van goes back to the pose cached in Start, and its WaypointProgressTracker's Reset
		// is called so the chase route can replay.
		yellowVan.transform.gameObject.GetComponent<WaypointProgressTracker> ().Reset ();

		// Deactivating this object stops its Update, and Start will not run again on re-enable, so
		// a replay needs a StartMission call.
		this.gameObject.SetActive (false);
		adRunning = false;
	}

	//ad func
	void Advert()
	{

		// This method only requests a load of the interstitial from AdmobAd's instance.
		AdmobAd.Instance().LoadInterstitialAd();

		Debug.Log ("Advert");
	}



}
