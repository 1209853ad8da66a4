using UnityEngine;

/// <summary>
/// Empty trigger area; it currently has no behaviour.
/// </summary>
public class SkyBoxArea : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
       
	}
}
