using UnityEngine;

public class TrafficLight : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void OnCollisionEnter (Collision col)
	{
		// Any collision re-enables gravity, so the light falls only once it has been struck.
		transform.GetComponent<Rigidbody>().useGravity = true;
	}
}
