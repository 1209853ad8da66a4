using UnityEngine;

/// <summary>
/// Money lying in the world; its value is added to the players money when picked up.
/// </summary>
public class MoneyScript : MonoBehaviour
{
    public int moneyValue;                                          // Public int for the amount picked up.
}
