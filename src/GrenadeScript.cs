using UnityEngine;

public class GrenadeScript : MonoBehaviour
{
    public float throwHeight;                                                   // Public float used to define grenade throw height.
    public float throwWeight;                                                   // Public float used to define grenade throw distance.
    public GameObject grenadeExplosionClone;                                    // GameObject for the grenade explosion.
    public GameObject grenadeExplosionPrefab;                                  // Public GameObject refference to grenade explosion prefab.

    /// <summary>
    /// The grenade faces the same way as the thrower, so the relative force below launches it along
    /// the player's forward direction.
    /// </summary>
    public void Throw(Transform playerTransform)                                         // Throw function to start throwing the grenade.
    {
        transform.rotation = playerTransform.rotation;
        GetComponent<Rigidbody>().isKinematic = false;                          // Set grenade to kinimatic=false
        // An impulse is a single push: throwHeight is the upward part and throwWeight the forward
        // part, both in the grenade's local space.
        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, throwHeight, throwWeight), ForceMode.Impulse); // Set players directional throw power.
    }

    /// <summary>
    /// Any collision sets it off, including one with the thrower, and the grenade is destroyed so
    /// it cannot explode twice.
    /// </summary>
    void OnCollisionEnter(Collision col)                                        // Collision Trigger
    {
        grenadeExplosionClone = Instantiate(grenadeExplosionPrefab, transform.position, transform.rotation) as GameObject; // Instantiate explosion Prefab
        Destroy(gameObject);                                                     // Destroy grenade
    }
}
