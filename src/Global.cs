/*
 * Holds one static player position shared by all scripts; its callbacks are empty.
 */
using UnityEngine;

public class Global : MonoBehaviour
{

    /// <summary>
    /// Defaults to Vector3.zero until some script assigns it.
    /// </summary>
    public static Vector3 lastPlayerPosition;

    void Start()
    {

    }

    void Update()
    {

    }
}
