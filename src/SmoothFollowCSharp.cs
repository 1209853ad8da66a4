using UnityEngine;

/// <summary>
/// Chase camera that sits `distance` behind the target's facing and `height` above it, easing its
/// yaw and height toward those each frame.
/// </summary>
[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	public Transform playerTarget;
	public GameObject player;
	public int cameraPosition;
	public float camDistance;
	public float camHeight;
	public float aimCamDistance;
	public float aimCamHeight;
	public float carCamDistance;
	public float carCamHeight;
	public float carCamDistance2;
	public float carCamHeight2;
	public float truckCamDistance;
	public float truckCamHeight;
	public float truckCamDistance2;
	public float truckCamHeight2;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightOffset = 1.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	void Start()
	{
		cameraPosition = 1;
	}
	
	void Update () {
		
		if(!playerTarget)
		return;

		if(GameManager.inVehicle == false)
		{
			target = playerTarget;
		}
		else
		{
			// In a vehicle the camera follows the vehicle's "CameraPoint" child, so
			// `GameManager.vehicle` must already be set when `inVehicle` turns true.
			target = GameManager.vehicle.transform.FindChild("CameraPoint");
		}

		// Zoom levels apply only while following the player; vehicle targets keep whatever height
		// and distance were last set.
		if(target.root.name == "Player")
		{
			if(cameraPosition == 1)
			{
				// Aiming pulls the camera to the aim offsets and raises yaw damping from 2 to 20,
				// so it turns with the player almost at once.
				if(player.GetComponent<Animator>().GetBool("Aim") == false)
				{
					height = camHeight;
					distance = camDistance;
					rotationDamping = 2;
				}
				else
				{
					height = aimCamHeight;
					distance = aimCamDistance;
					rotationDamping = 20;
				}
			}
			else if(cameraPosition == 2)
			{
				height = 25.0f;
				distance = 2f;
			}
			else if(cameraPosition == 3)
			{
				height = 40.0f;
				distance = 2f;
			}
		}
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// With distance 10 and an eased yaw of 0, the camera lands 10 units along -z from the
		// target before its height is applied.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		// Always look at the target
		Vector3 targetPosition = target.position;
		targetPosition.y = heightOffset;
		transform.LookAt (target);
	}

	/// <summary>
	/// Steps the zoom 1 → 2 → 3 → 1; any other value stays as it is.
	/// </summary>
	public void CameraPositionChange ()
	{
		if(cameraPosition == 1)
		{
			cameraPosition = 2;
		}
		else if(cameraPosition == 2)
		{
			cameraPosition = 3;
		}
		else if(cameraPosition == 3)
		{
			cameraPosition = 1;
		}
	}
}
