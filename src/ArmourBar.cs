/*
 * Shows the player's armour as a sliding bar. Each physics step it reads armour from
 * DonePlayerHealth, writes it as rounded text, slides the bar between positions fixed at start-up,
 * and switches colour at half of maxHealth.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmourBar : MonoBehaviour
{
    public float speed;
    float cachedY;
    float minXValue;
    float maxXValue;
    public float maxHealth;
    public float coolDown = 0.0f;
    float currenthealth;
    bool onCoolDown;
    public RectTransform healthTransform;
    public Text healthText;
    public Image visualHealth;
    public GameObject player;
    public Color32 fullArmour;
    public Color32 lowArmour;

    // Use this for initialization
    void Start()
    {
        cachedY = healthTransform.position.y;
        maxXValue = healthTransform.position.x;
        // The empty position sits width minus width/3.2 to the left, so a 320-wide bar can slide
        // 220 units.
        minXValue = healthTransform.position.x - (healthTransform.rect.width - healthTransform.rect.width / 3.2f);
        currenthealth = maxHealth;

    }

    void FixedUpdate()
    {
        currenthealth = player.GetComponent<DonePlayerHealth>().armour;
        HandleHealth();
        
    }

    private void HandleHealth()
    {
        if (currenthealth > 0)
        {
            healthText.text = "ARMOUR: " + Mathf.RoundToInt(currenthealth);
        }
        else
        {
            healthText.text = string.Empty;
        }

        // Linear map from 0..maxHealth to minX..maxX: with maxHealth 100, armour 50 lands halfway.
        float value = MapValues(currenthealth, 0, maxHealth, minXValue, maxXValue);
        healthTransform.position = new Vector3(value, cachedY);
        // Armour exactly at half uses lowArmour.
        if (currenthealth > maxHealth / 2)
        {
            visualHealth.color = fullArmour;
        }
        else
        {
            visualHealth.color = lowArmour;
        }
    }

    float MapValues(float x, float inMin, float inMax, float outMin, float outMax)
    {
        return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }
}
