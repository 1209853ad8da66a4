/*
 * Mirrors the health of the player object's DonePlayerHealth into a UI bar. Each physics step,
 * FixedUpdate copies the value and HandleHealth updates the label, slides the bar sideways and
 * picks its colour. Start must run first, because it caches the bar's resting position as the
 * full-health end.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

	public float speed;

	private float cachedY;
	private float minXValue;
	private float maxXValue;

	public float maxHealth;
	public float coolDown;
	private float currenthealth;
	private bool onCoolDown;

	public RectTransform healthTransform;

	public Text healthText;

	public Image visualHealth;

	public GameObject player;

	public Color32 fullHealth;

	public Color32 lowHealth;

	void Start () {
		cachedY = healthTransform.position.y;
		maxXValue = healthTransform.position.x;
		// The empty end sits left of full by the width minus a 3.2th of it; for example, a
		// 320-wide rect gives 320 - 100 = 220 units.
		minXValue = healthTransform.position.x - (healthTransform.rect.width - healthTransform.rect.width/3.2f);
		currenthealth = maxHealth;

	}


	void FixedUpdate() {
		currenthealth = player.GetComponent<DonePlayerHealth> ().health;
		HandleHealth ();
	}



	void HandleHealth() {
		if (currenthealth > 0) {
			healthText.text = "HEALTH: " + Mathf.RoundToInt (currenthealth);
		} else {
			healthText.text = "HEALTH: " + 0;
		}
		// The linear map is not clamped: with maxHealth 100, health 50 lands halfway between the
		// ends, while negative health pushes the bar past minXValue even though the label shows 0.
		float xValue = MapValues (currenthealth, 0, maxHealth, minXValue, maxXValue);
		healthTransform.position = new Vector3 (xValue, cachedY);
		if (currenthealth > maxHealth / 2) {
			visualHealth.color = fullHealth;
		} else {
			visualHealth.color = lowHealth;
		}
	}



	float MapValues(float x, float inMin, float inMax, float outMin, float outMax) {
		return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
	}



}
