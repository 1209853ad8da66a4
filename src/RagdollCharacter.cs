/*
 * Unless it is the player's ragdoll, on Start it pushes every rigidbody within radius of hitPos
 * outward with an impulse explosion force of the set power. It also drops a money prefab at its
 * own position; hitPos must be assigned before Start runs.
 */
using UnityEngine;

public class RagdollCharacter : MonoBehaviour 
{
	public Vector3 hitPos;
	public float radius = 5f;
	public float power = 10f;
	public bool playerRagdoll;
	GameObject moneyClone;
	public GameObject moneyPrefab;

	// Use this for initialization
	void Start () 
	{
		if (!playerRagdoll)
		{
			Vector3 explosionPos = hitPos;
			Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
			foreach (Collider hit in colliders) 
			{
				Rigidbody rb = hit.GetComponent<Rigidbody>();
				
				if (rb != null)
				{
					rb.AddExplosionForce(power, explosionPos, radius, 0f, ForceMode.Impulse);
				}
			}
			
			moneyClone = Instantiate(moneyPrefab, transform.position, transform.rotation) as GameObject;
		}

	}	
}
