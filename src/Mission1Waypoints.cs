using UnityEngine;

/// <summary>
/// Acts as a trigger volume that advances Mission1's static stage. Its wayPoint number decides
/// which arrivals count: the yellow van by tag, or the player by root object name (or root tag at
/// waypoint 3). Each check is a separate if with no test of the current stage, so a matching entry
/// sets its stage no matter what the stage was.
/// </summary>
public class Mission1Waypoints : MonoBehaviour {

	public int wayPoint;

	public GameObject yellowVan;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "YellowVan" && wayPoint == 1) {
			Debug.Log ("Mission1: Stage 2");
			Mission1.mission1Stage = 2;

		}

		if (col.transform.tag == "YellowVan" && wayPoint == 10) {
			Debug.Log ("YelloVanDestroy");
			yellowVan.SetActive (false);

		}

		if ((col.transform.root.name == "Player") && wayPoint == 1) {

			Debug.Log ("Mission1: Stage 3");
			Mission1.mission1Stage = 3;

		}

		if ((col.transform.root.name == "Player") && wayPoint == 2) {

			Debug.Log ("Mission1: Stage 3");
			Mission1.mission1Stage = 4;

		}
		if (col.transform.root.tag == "Player" || col.transform.root.name == "Player") {
			if ( wayPoint == 3) {

				Debug.Log ("Mission1: Complete");
				Mission1.mission1Stage = 6;
			

			}
		}	

	}


}
