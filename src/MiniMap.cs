using UnityEngine;

public class MiniMap : MonoBehaviour {

	public GameObject target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetPos = target.transform.position;
		// Fixed height of 50 keeps the minimap camera above the target while following it in x and
		// z.
		targetPos.y = 50;
		transform.position = targetPos;
	}
}
