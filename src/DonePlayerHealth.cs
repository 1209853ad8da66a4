using UnityEngine;

/// <summary>
/// The player's health and armour. Armour takes damage first; health may go below 0, and only then
/// is the player dead.
/// </summary>
public class DonePlayerHealth : MonoBehaviour
{
    public int health = 100;                                        // Public int for the players health.
    public int armour;                                              // Public int for the players armour.
    bool dead;                                                      // Bool used to end the game only once.

    void Start()
    {
        // SaveProgress stores both keys; without them the values set on the component stay.
        if (PlayerPrefs.HasKey("Health"))
        {
            health = PlayerPrefs.GetInt("Health");                  // Restore saved health.
        }
        if (PlayerPrefs.HasKey("Armour"))
        {
            armour = PlayerPrefs.GetInt("Armour");                  // Restore saved armour.
        }
    }

    public void TakeDamage(int amount, bool shake)
    {
        armour -= amount;                                           // Armour takes the damage first.
        if (armour < 0)
        {
            health += armour;                                       // What armour could not take comes off health.
            armour = 0;
        }
        if (shake)
        {
            // Hits during the shake's cooldown are ignored by CameraShake itself.
            Camera.main.GetComponent<CameraShake>().HitShake(0.2f);
        }
        HealthUpdate();
    }

    public void HealthUpdate()
    {
        if (health < 0 && !dead)                                    // Once health is below 0 the player is dead.
        {
            dead = true;
            GameManager.gameOver = true;                            // GameManager's EndGame shows the game over panel.
        }
    }
}
