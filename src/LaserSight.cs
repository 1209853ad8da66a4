/*
 * Every frame, pins the line renderer's second point 1000 units along z.
 */
using UnityEngine;

public class LaserSight : MonoBehaviour
{
    public LineRenderer lineRenderer;

    private void Start()
    {
        // Replaces any Inspector-assigned renderer with the one on this GameObject.
        lineRenderer = GetComponent<LineRenderer>();
    }

    private void Update()
    {
        Vector3 fwd = new Vector3(0f, 0f, 1000f);
        lineRenderer.SetPosition(1, fwd);
    }
}
