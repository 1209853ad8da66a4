/*
 * On any collision with the water, ends the game when the object is tagged Player and destroys it
 * when tagged Vehicle, spawning the splash audio prefab at the water's position.
 */
using UnityEngine;

public enum ItemEffect {Pulsing, Fade, None};

public class WaterCollider : MonoBehaviour {
	private GameObject waterSplashClone;
	public GameObject waterSplashAudio;

	private void OnCollisionEnter(Collision col){
		Debug.Log("Hit Water: " + col.transform.name);
		if (col.transform.CompareTag("Player")){
			Debug.Log(col.transform.tag + "Player Hit Water");
			GameManager.gameOver = true;
			waterSplashClone = Instantiate (waterSplashAudio, transform.position, transform.rotation) as GameObject;}
		else if (col.transform.CompareTag("Vehicle")){
			Debug.Log(col.transform.tag + "Other Hit Water");
			Destroy(col.gameObject);
			waterSplashClone = Instantiate (waterSplashAudio, transform.position, transform.rotation) as GameObject;
		}
	}
}
