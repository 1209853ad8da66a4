using UnityEngine;

public class VehicleCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerStay(Collider col){
		if (col.transform.tag == "Vehicle")
		{
			Debug.Log ("Vehicle: " + col.transform.root.name);
			GameManager.vehicle = col.transform.root.gameObject;
			// While inside the trigger the vehicle's root is tagged Player, which marks it as the
			// player's vehicle.
			col.transform.root.tag = "Player";
		}

		if (col.transform.name == "Money(Clone)") {
			Debug.Log ("Monies");
			GameManager.money += col.transform.gameObject.GetComponent<MoneyScript> ().moneyValue;
			// Saved on every pickup so the total survives between sessions.
			PlayerPrefs.SetInt ("Money", GameManager.money);
			Destroy (col.transform.gameObject);
		}			
	}

	private void OnTriggerExit(Collider col){
		// Any object leaving resets its root to Vehicle, even if it was never a vehicle.
		col.transform.root.tag = "Vehicle";
		GameManager.vehicle = null;
	}
}
