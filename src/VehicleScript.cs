using UnityEngine;

/// <summary>
/// On every vehicle's root: its kind, its number in GameManager.vehicles counting from 1, its
/// health, and whether it is the player's or booby-trapped.
/// </summary>
public class VehicleScript : MonoBehaviour
{
    public bool isCar;                                              // Public bool for a car.
    public bool isVan;                                              // Public bool for a van.
    public bool isTruck;                                            // Public bool for a truck.
    public bool isBike;                                             // Public bool for a bike.
    public bool boobyTrapped;                                       // Public bool for the car bomb.
    public bool playersVehicle;                                     // Public bool for the players own vehicles.
    public int vehicleNo;                                           // Public int, vehicles[vehicleNo - 1] in GameManager.
    public int health = 100;                                        // Public int for the vehicles health.
    public GameObject explosionPrefab;                              // Public GameObject refference to the explosion prefab.
    GameObject explosionClone;                                      // GameObject that stores the spawned explosion.
    bool exploded;                                                  // Bool used to explode only once.

    public void TakeDamage(GameObject attacker, int damage, string damageType)
    {
        health -= damage;                                           // Take the damage off health.
        if (health <= 0 && !exploded)
        {
            exploded = true;
            explosionClone = Instantiate(explosionPrefab, transform.position, transform.rotation) as GameObject; // Its ExplosionScript pushes the vehicles around.
            if (GameManager.inVehicle && GameManager.vehicle == gameObject) // If the player is driving it
            {
                GameManager.gameOver = true;
            }
            Destroy(gameObject);
        }
    }
}
