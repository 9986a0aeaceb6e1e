/*
 * Simple code for drawing line gizmos. Useful for vectors.
 */

using UnityEngine;

public class LineGizmo : MonoBehaviour {
    /// <summary>
    /// Hides Component.transform; it is cached in Awake, and OnDrawGizmos uses it.
    /// </summary>
    private Transform transform;
    [Range(0.1f, 100.0f)]
    public float Distance = 1.0f;
    public Color RayColor = Color.white;

    void Awake () {
        transform = gameObject.transform;
    }
    /// <summary>
    /// Draws in the editor even when not playing; if Awake has not run yet, the cached transform is
    /// null.
    /// </summary>
    void OnDrawGizmos () {
        Gizmos.color = RayColor;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * Distance);
    }
}
