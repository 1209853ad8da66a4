/*
 * Turns this object toward the main camera every frame and scales its x and y by camera distance,
 * so it keeps a steady on-screen size.
 */
using UnityEngine;

public class Aimer : MonoBehaviour {
    public float aimSizeOn;
    public float aimSizeOff;
    public float aimSize;
    public GameObject player;

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {

        transform.LookAt(Camera.main.transform);
        float dist = Vector3.Distance(transform.position, Camera.main.transform.position);
        
            aimSize = aimSizeOff;
    

        Vector3 s = transform.localScale;
        // Scale grows linearly with distance: at 20 units with aimSize 10, x and y become 2.
        s.x = dist / aimSize;
        s.y = dist / aimSize;
        transform.localScale = s; 
	}
}
