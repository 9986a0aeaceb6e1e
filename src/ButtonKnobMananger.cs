/*
 * Animates a toggle knob that slides inside a mask to show and set the 3D or 2D display mode.
 * Start measures the widths and places the knob at once from MainController.VRDisplayMode. Update
 * slides it toward the requested end at a set speed and snaps it into place when close. SetOn and
 * SetOff write the mode, move the knob and refresh the status text. MoveTo* and UpdateButtonState
 * only move the knob.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonKnobMananger : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public SettingsManager SettingsManager;
	public RectTransform ButtonKnob;
	public RectTransform ButtonKnobDot;

	/// <summary>
	/// Widths are taken as top-right corner x (index 2) minus bottom-left corner x (index 0) of
	/// each rect's local corners.
	/// </summary>
	private float maskWidth;
	private float trackWidth;
	private float dotWidth;

	/// <summary>
	/// Nuetral means no slide is in progress, so Update leaves the knob alone.
	/// </summary>
	private enum ButtonSetting { Nuetral, SwitchingOff, SwitchingOn };
	private ButtonSetting buttonSetting;
	private float switchRate;
	/// <summary>
	/// Speeds are in offset units per second and are multiplied by Time.deltaTime each frame.
	/// </summary>
	private float switchRateSlow = 900;
	private float switchRateFast = 1800;

	Vector2 vector2 = Vector2.zero;
	

	private Vector3[] corners = new Vector3[4];

	public enum ButtonSpeed { Instant, Fast, Slow };

	// Use this for initialization
	void Start () {
		GetComponent<RectTransform> ().GetLocalCorners (corners);
		maskWidth = corners [2].x - corners [0].x;
		ButtonKnob.GetLocalCorners (corners);
		trackWidth = corners [2].x - corners [0].x;
		ButtonKnobDot.GetLocalCorners (corners);
		dotWidth = corners [2].x - corners [0].x;

		if(MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D) {
			this.MoveToOnState(ButtonSpeed.Instant);
		} else {
			this.MoveToOffState(ButtonSpeed.Instant);
		}
		this.SettingsManager.UpdateVRStatusText ();
	}
	
	// Update is called once per frame
	void Update () {
		if (buttonSetting == ButtonSetting.SwitchingOn) {
			// dist is the gap between offsetMax.x and the on target, measured before this frame's
			// move. The snap below therefore happens on the frame after the knob comes within 2
			// units.
			float dist = Mathf.Abs ((-(maskWidth - trackWidth)) - ButtonKnob.offsetMax.x);
			float movement = Time.deltaTime * switchRate;
			float knobOffsetMax = -ButtonKnob.offsetMax.x - movement;
			// This keeps the knob width constant. With mask 100 and track 160, from off
			// (offsetMax.x 0) at 900/s and dt 0.02: movement is 18, offsetMax.x becomes 18 and
			// offsetMin.x becomes -60 + 18 = -42.
			float knobOffsetMin = (maskWidth - trackWidth) - knobOffsetMax;
			
			// Both offsets are clamped between mask-minus-track and zero, which are the two end
			// positions.
			knobOffsetMin = Mathf.Clamp(knobOffsetMin, maskWidth - trackWidth, 0);
			knobOffsetMax = Mathf.Clamp(knobOffsetMax, maskWidth - trackWidth, 0);
			vector2.x = -knobOffsetMax;
			vector2.y = ButtonKnob.offsetMax.y;
			ButtonKnob.offsetMax = vector2;
			vector2.x = knobOffsetMin;
			vector2.y = ButtonKnob.offsetMin.y;
			ButtonKnob.offsetMin = vector2;
			
			// Within 2 units, sliding stops and the knob is set exactly to the on position
			// (offsetMin.x 0, offsetMax.x track-minus-mask).
			if (dist <= 2) {
				buttonSetting = ButtonSetting.Nuetral;
				vector2.x = 0;
				vector2.y = ButtonKnob.offsetMin.y;
				ButtonKnob.offsetMin = vector2;
				vector2.x = -(maskWidth - trackWidth);
				vector2.y = ButtonKnob.offsetMax.y;
				ButtonKnob.offsetMax = vector2;
			}
		}
		
		if (this.buttonSetting == ButtonSetting.SwitchingOff) {
			// Mirror of the on branch: the gap is measured on offsetMin.x toward mask-minus-track,
			// and the knob moves left.
			float dist = Mathf.Abs ((maskWidth - trackWidth) - ButtonKnob.offsetMin.x);
			float movement = Time.deltaTime * switchRate;
			float knobOffsetMin = ButtonKnob.offsetMin.x - movement;
			float knobOffsetMax = (maskWidth - trackWidth) - knobOffsetMin;
			
			knobOffsetMin = Mathf.Clamp(knobOffsetMin, maskWidth - trackWidth, 0);
			knobOffsetMax = Mathf.Clamp(knobOffsetMax, maskWidth - trackWidth, 0);
			vector2.x = knobOffsetMin;
			vector2.y = ButtonKnob.offsetMin.y;
			ButtonKnob.offsetMin = vector2;
			vector2.x = -knobOffsetMax;
			vector2.y = ButtonKnob.offsetMax.y;
			ButtonKnob.offsetMax = vector2;
			
			if (dist <= 2) {
				buttonSetting = ButtonSetting.Nuetral;
				vector2.x = maskWidth - trackWidth;
				vector2.y = ButtonKnob.offsetMin.y;
				ButtonKnob.offsetMin = vector2;
				vector2.x = 0;
				vector2.y = ButtonKnob.offsetMax.y;
				ButtonKnob.offsetMax = vector2;
			}
		}
	}

	/// <summary>
	/// Settles the knob toward whichever side its dropped position is nearer, writing the mode at
	/// slow speed.
	/// </summary>
	public void OnEndDrag (PointerEventData e)
	{
		if (this.GetButtonStateFromPosition()) {
			this.SetOn(ButtonSpeed.Slow);
		} else {
			this.SetOff(ButtonSpeed.Slow);
		}
	}

	public void OnBeginDrag (PointerEventData e)
	{
		// Stops any running slide so Update no longer moves the knob during the drag.
		this.buttonSetting = ButtonSetting.Nuetral;
	}

	/// <summary>
	/// Writes the display mode before moving, so UpdateVRStatusText reads the new value.
	/// </summary>
	public void SetOn(ButtonSpeed speed) {
		MainController.VRDisplayMode = MainController.VRDisplayModes.Display3D;
		this.MoveToOnState (speed);
		this.SettingsManager.UpdateVRStatusText ();
	}

	/// <summary>
	/// Instant places the knob at once. Slow and Fast only set the rate and state, so Update
	/// carries out the motion.
	/// </summary>
	public void MoveToOnState(ButtonSpeed speed) {
		if (speed == ButtonSpeed.Instant) {
			this.buttonSetting = ButtonSetting.Nuetral;
			vector2.x = 0;
			vector2.y = ButtonKnob.offsetMin.y;
			ButtonKnob.offsetMin = vector2;
			vector2.x = -(maskWidth - trackWidth);
			vector2.y = ButtonKnob.offsetMax.y;
			ButtonKnob.offsetMax = vector2;
		} else if (speed == ButtonSpeed.Slow) {
			this.switchRate = this.switchRateSlow;
			this.buttonSetting = ButtonSetting.SwitchingOn;
		} else if (speed == ButtonSpeed.Fast) {
			this.switchRate = switchRateFast;
			this.buttonSetting = ButtonSetting.SwitchingOn;
		}
	}

	public void SetOff(ButtonSpeed speed) {
		MainController.VRDisplayMode = MainController.VRDisplayModes.Display2D;
		this.MoveToOffState (speed);
		this.SettingsManager.UpdateVRStatusText ();
	}

	public void MoveToOffState(ButtonSpeed speed) {
		if (speed == ButtonSpeed.Instant) {
			this.buttonSetting = ButtonSetting.Nuetral;
			vector2.x = maskWidth - trackWidth;
			vector2.y = ButtonKnob.offsetMin.y;
			ButtonKnob.offsetMin = vector2;
			vector2.x = 0;
			vector2.y = ButtonKnob.offsetMax.y;
			ButtonKnob.offsetMax = vector2;
		} else if (speed == ButtonSpeed.Slow) {
			this.switchRate = this.switchRateSlow;
			this.buttonSetting = ButtonSetting.SwitchingOff;
		} else if (speed == ButtonSpeed.Fast) {
			this.switchRate = switchRateFast;
			this.buttonSetting = ButtonSetting.SwitchingOff;
		}
	}

	/// <summary>
	/// Brings the knob in line with the current mode without writing the mode or updating the text.
	/// </summary>
	public void UpdateButtonState(ButtonSpeed speed)
	{
		if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D) {
			MoveToOnState (speed);
		} else {
			MoveToOffState (speed);
		}
	}

	bool GetButtonStateFromPosition ()
	{
		// With mask 100 and dot 40, the divisor is 60. offsetMin.x of -60 gives |0| (off), 0 gives
		// 1 (on), and -30 gives 0.5, which is not greater, so off.
		return Mathf.Abs (ButtonKnob.offsetMin.x / (maskWidth - dotWidth) + 1) > 0.5f;
	}
}
