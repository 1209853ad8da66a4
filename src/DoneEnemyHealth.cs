using UnityEngine;

/// <summary>
/// Health of police, gang members and soldiers. A dead enemy leaves a ragdoll and is deactivated
/// rather than destroyed, so its Animator's "Dead" bool can still be read.
/// </summary>
public class DoneEnemyHealth : MonoBehaviour
{
    public float health = 100f;                                     // Public float for the enemies health.
    public GameObject ragdollPrefab;                                // Public GameObject refference to the ragdoll prefab.
    GameObject ragdollClone;                                        // GameObject that stores the spawned ragdoll.
    bool dead;                                                      // Bool used to die only once.

    public void Damage(Vector3 hitPoint, Vector3 shooterPosition, int damage)
    {
        health -= damage;                                           // Take the damage off health.
        if (health <= 0)
        {
            Die(hitPoint);
        }
    }

    public void VehicleHitEnemy()
    {
        health = 0;                                                 // Run over: killed at once.
        Die(transform.position);
    }

    void Die(Vector3 hitPos)
    {
        if (dead)
        {
            return;
        }
        dead = true;
        GetComponent<Animator>().SetBool("Dead", true);             // Mission1 counts its soldiers dead by this bool.
        ragdollClone = Instantiate(ragdollPrefab, transform.position, transform.rotation) as GameObject;
        ragdollClone.GetComponent<RagdollCharacter>().hitPos = hitPos; // The ragdoll pushes bodies away from the hit.
        gameObject.SetActive(false);
    }
}
