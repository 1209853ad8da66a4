using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the van-tailing mission. Update ticks a timer, keeps the player within a distance band of
/// the van, and turns the static mission1Stage into objective text and arrows. Stage 1 comes from
/// InVanTrigger and stage 2 from the static vanEnd flag; this class never sets stages 3 and 4.
/// Leaving the band calls GameOver, which freezes time and loads an interstitial ad.
/// </summary>
public class Level1Manager : MonoBehaviour {

	public Text mission1;
	public Text gameOverReason;

	public Slider distanceSlider;
	public Image slider;
	public Transform yellowVan;
	public Transform player;
	public float distance;
	public float actualDistance;

	public bool gameOver;
	public GameObject gameOverPanel;
	public GameObject gamePanel;
	public GameObject missionCompletePanel;
	public GameObject cameraHotel;

	public float timer;
	public bool runningAdvert;

	public static bool vanEnd;

	public GameObject parkArrow;
	public GameObject parkArrow2;

	public static int mission1Stage;




	// Use this for initialization
	void Start () {
		mission1.text = "A van leaving the hotel has a familiar driver. Get In The Van and stay close.";

		timer = 0;
		runningAdvert = false;
		vanEnd = false;
		// The static fields outlive a scene reload, so Start resets them.
		mission1Stage = 0;

		Time.timeScale = 1f;
	}
	
	// Update is called once per frame
	void Update () {

		if (!gameOver) {
			timer += 1 * Time.deltaTime;

			if (yellowVan) {
				distance = Vector3.Distance (yellowVan.position, player.position);
				// The slider shows raw distance minus 25. It turns red below 50 or above 100 raw
				// units, and the mission fails at 25 or less or at 125 or more. For example, a raw
				// distance of 40 gives 15, which is red but still playing.
				actualDistance = distance - 25;

				distanceSlider.value = actualDistance;

				if (actualDistance < 25 || actualDistance > 75) {
					slider.color = Color.red;
				} else {
					slider.color = Color.green;
				}

				if (actualDistance <= 0 || actualDistance >= 100) {
					GameOver ();
				}
			}
		}

		// This check is not inside the gameOver test, so it runs every frame after 7 seconds; the
		// timer itself stops rising once the game is over.
		if (timer > 7) {
			gamePanel.SetActive (true);
			Destroy (cameraHotel);
		}

		if (vanEnd && mission1Stage == 1) {
			mission1.text = "Park the van at the area shown and enter the shipping yard.";
			parkArrow.SetActive (true);
			mission1Stage = 2;
		}
		if (mission1Stage == 3) {
			mission1.text = "Shoot the driver, take the money and drive the van back the hotel.";
			parkArrow.SetActive (false);
			parkArrow2.SetActive (true);
		}

		if (mission1Stage == 4) {
			mission1.text = "Mission Complete";
			parkArrow2.SetActive (false);
			missionCompletePanel.SetActive (true);
			Time.timeScale = 0;

		}
	}



	public void InVanTrigger()
	{
		mission1.text = "Stay close but not too close";
		mission1Stage = 1;

	}



	void GameOver()
	{
		gameOver = true;
		Time.timeScale = 0;
		gameOverPanel.SetActive (true);
		Debug.Log ("Gameover");

		// This uses the raw distance, so a fail at 25 or less reads as too close and a fail at 125
		// or more reads as lost.
		if (distance < 50) {
			gameOverReason.text = "You got too close and spooked the driver!";
		} else {
			gameOverReason.text = "You lost him. Try and keep up!";
		}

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

}
