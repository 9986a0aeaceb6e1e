/*
 * Stacks the children top to bottom from MarginTop with Margin between them, then sets this rect's
 * height to fit. For example, MarginTop 100, child heights 50 and 80, and Margin 100 give y
 * positions -100 and -250 and a height of 430.
 */
using UnityEngine;

public class CascadeChildren : MonoBehaviour {

	private int count;

	public float MarginTop = 100f;

	public float Margin = 100f;

	private RectTransform RectTransform;

	Vector2 vector2 = Vector2.zero;

	// Use this for initialization
	void Start () {
		this.RectTransform = this.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs only for the first five frames, so later child size changes are not followed.
		if (count < 5) {
			Cascade ();
			count++;
		}
	}

	void Cascade ()
	{
		float pos = this.MarginTop;
		for (int i=0; i<this.transform.childCount; i++) {
			RectTransform rTran = this.transform.GetChild (i).GetComponent<RectTransform> ();
			vector2.x = rTran.anchoredPosition.x;
			vector2.y = -pos;
			rTran.anchoredPosition = vector2;
			// The running total ends with a trailing Margin, which is included in the final
			// height.
			pos += rTran.sizeDelta.y + Margin;
		}
		vector2.x = RectTransform.sizeDelta.x;
		vector2.y = pos;
		RectTransform.sizeDelta = vector2;
	}
}
