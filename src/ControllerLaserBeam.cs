/*
 * Holds inspector-set laser beam colours, widths, off-state distance, a transition multiplier and
 * a trigger-press event, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;

public class ControllerLaserBeam : MonoBehaviour 
{

	private LineRenderer lineRenderer;

	public Color colorStartOff;
	public Color colorEndOff;
	public Color colorStartOn;
	public Color colorEndOn;

	public float widthStartOff;
	public float widthEndOff;
	public float widthStartOn;
	public float widthEndOn;

	public float beamDistOff = 2.5f;
	public float transDeltaMultiplier = 3f;

	/// <summary>
	/// A serializable UnityEvent, so trigger-press listeners can be wired in the inspector.
	/// </summary>
	[SerializeField]
	public ControllerLaserBeamEvent OnTriggerPress;
}

[System.Serializable]
public class ControllerLaserBeamEvent : UnityEvent {
}
