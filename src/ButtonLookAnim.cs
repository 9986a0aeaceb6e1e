/*
 * Tints every listed text and the optional icon with PressedTextColor while the pointer is over
 * the object. Exit or disable sets them back to OrigTextColor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonLookAnim : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{

	public Color OrigTextColor;

	public Color PressedTextColor;

	public GameObject[] Text;

	public GameObject Icon;

	private bool isPressed;

	private Text[] text;

	private Image image;

	// Use this for initialization
	void Awake () 
	{
		// text is parallel to Text by index, and every loop skips null entries in Text.
		text = new Text[Text.Length];
		for (int i=0; i<Text.Length; i++) {
			if ( Text[i] != null ) {
				text[i] = Text[i].GetComponent<Text> ();
			}
		}
		if ( Icon != null )
		{
			image = Icon.GetComponent<Image>();
		}
	}

	public void OnPointerEnter(PointerEventData eventData) {
		isPressed = true;
		for (int i=0; i<Text.Length; i++) {
			if ( Text[i] != null ) {
				text[i].color = PressedTextColor;
			}
		}
		if ( Icon != null )
		{
			image.color = PressedTextColor;
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		isPressed = false;
		for (int i=0; i<Text.Length; i++) {
			if ( Text[i] != null ) {
				text[i].color = OrigTextColor;
			}
		}
		if ( Icon != null )
		{
			image.color = OrigTextColor;
		}
	}

	void OnDisable ()
	{
		// Passes a null event because OnPointerExit never reads it; this restores the colours when
		// the object is hidden while hovered.
		this.OnPointerExit (null);
	}
}
