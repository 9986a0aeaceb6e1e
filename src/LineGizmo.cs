/*
 * Simple code for drawing line gizmos. Useful for vectors.
 */

using UnityEngine;

public class LineGizmo : MonoBehaviour {
    /// <summary>
    /// Hides Component.transform; it is cached in Awake, or in OnDrawGizmos when that comes first.
    /// </summary>
    private Transform transform;
    [Range(0.1f, 100.0f)]
    public float Distance = 1.0f;
    public Color RayColor = Color.white;

    void Awake () {
        transform = gameObject.transform;
    }
    /// <summary>
    /// Draws in the editor even when not playing, before Awake has run.
    /// </summary>
    void OnDrawGizmos () {
        if (transform == null) transform = gameObject.transform;
        Gizmos.color = RayColor;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * Distance);
    }
}
