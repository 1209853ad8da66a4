/*
 * When spawned as a car explosion, pushes nearby vehicles. It gathers colliders within radius and
 * applies an impulse to the Rigidbody on each Vehicle-tagged collider's parent.
 */
using UnityEngine;


public class ExplosionScript : MonoBehaviour
{
    public bool carExplosion = false;
    public bool grenadeExplosion = false;
    public float radius;
    public float power;
    Rigidbody rb;

    // Use this for initialization
    void Start()
    {
        
        if(carExplosion)
        {
            Vector3 explosionPos = transform.position;
            Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
            foreach (Collider hit in colliders)
            {
                if (hit.transform.tag == "Vehicle")
                {
                    rb = hit.transform.parent.GetComponent<Rigidbody>();

                    if (rb != null)
                    {
                        // An upwardsModifier of 2 tilts the push upward. A vehicle with several
                        // Vehicle colliders under one parent is pushed once per collider.
                        rb.AddExplosionForce(power, explosionPos, radius, 2.0f, ForceMode.Impulse);
                    }
                    Debug.Log("Explosion Hit: " + hit.transform.name);
                }
            }
        }
       
    }
}
