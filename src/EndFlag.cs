using UnityEngine;

public class EndFlag : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        // Fires when this object enters a trigger tagged EndFlag; it only ever sets true.
        if(col.transform.tag == "EndFlag")
        {
            Level2Manager.mission2Complete = true;
        }
    }
}
