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
			// Saved on every pickup so the total survives between sessions. Hidden at once, so
			// the physics steps before the destroy no longer see it.
			PlayerPrefs.SetInt ("Money", GameManager.money);
			col.transform.gameObject.SetActive (false);
			Destroy (col.transform.gameObject);
		}			
	}

	private void OnTriggerExit(Collider col){
		// Only a vehicle leaving has its root tagged back to Vehicle.
		if (col.transform.tag == "Vehicle")
		{
			col.transform.root.tag = "Vehicle";
			GameManager.vehicle = null;
		}
	}
}
