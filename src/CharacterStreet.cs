using UnityEngine;

/// <summary>
/// Exposes characterTarget in the inspector; the callbacks are empty.
/// </summary>
public class CharacterStreet : MonoBehaviour
{

    public Transform characterTarget;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
