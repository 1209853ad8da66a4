/*
 * Reports a hit to the enemy's DoneEnemyHealth when a Vehicle or Player root enters with an
 * enabled RCCCarControllerV2 and no GangVehicle.
 */
using UnityEngine;

public class EnemyHitCollider : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.root.CompareTag("Vehicle") || col.transform.root.CompareTag("Player"))
        {
            if (col.transform.root.gameObject.GetComponent<RCCCarControllerV2>().isActiveAndEnabled & !col.transform.root.gameObject.GetComponent<GangVehicle>())
            {
                transform.root.GetComponent<DoneEnemyHealth>().VehicleHitEnemy();
            }
        }
    }
}
