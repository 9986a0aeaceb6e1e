/*
 * Animates a two-option toggle between a 3D look and a 2D look. Each setter records the target
 * state and flags a transition. Update then moves Progress toward 0 (3D) or 1 (2D) by
 * deltaTime/TransitionDuration each frame, lerping both label colors and the bar's x position.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRToggleButtonManager : MonoBehaviour
{
    public Text TextOn;
    public Text TextOff;
    public RectTransform Bar;

    public float Bar2DPos;
    public float Bar3DPos;

    public Color TextActiveColor;
    public Color TextInactiveColor;

	public float TransitionDuration = 4f;

	private enum States { None, ThreeD, TwoD }
    private States State;

    private float Progress;
	private bool NeedTransition = false;

	void Start ()
	{
	}

    void Update()
    {
        if (NeedTransition)
        {
            if (State == States.TwoD)
            {
                Progress += Time.deltaTime / TransitionDuration;
            }
            else
            {
                Progress -= Time.deltaTime / TransitionDuration;
            }
            // Once a step overshoots 0 or 1, the clamp changes the value, so the visuals land
            // exactly on the end and the transition stops; e.g. 0.99 + 0.02 clamps to 1.
            float unclampedProgress = Progress;
            Progress = Mathf.Clamp01(Progress);

            // Update Text
            TextOn.color = Color.Lerp(TextActiveColor, TextInactiveColor, Progress);
            TextOff.color = Color.Lerp(TextInactiveColor, TextActiveColor, Progress);

            // Update Bar Pos
            float barpos = Mathf.Lerp(Bar3DPos, Bar2DPos, Progress);
            Bar.anchoredPosition = new Vector2(barpos, Bar.anchoredPosition.y);

            // Check if still transitioning
            if (unclampedProgress != Progress)
            {
                NeedTransition = false;
            }
        }
    }

    public void SetButton3D(bool instant=false)
    {
        if (State != States.ThreeD)
        {
            NeedTransition = true;
            State = States.ThreeD;
			// Jumping to the end makes the next Update overshoot, so the switch finishes in one
			// frame.
			if(instant){
				Progress = 0;
			}
        }
    }
    public void SetButton2D(bool instant=false)
    {
        if (State != States.TwoD)
        {
            NeedTransition = true;
            State = States.TwoD;
			if(instant){
				Progress = 1;
			}
        }
    }
}
