/*
 * Tints the optional text and icon with PressedTextColor from pointer-down until pointer-up.
 * Leaving while held shows the normal colour, and re-entering while held tints again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonPressAnim : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {

	public Color OrigTextColor;

	public Color PressedTextColor;

	public GameObject Text;

	public GameObject Icon;

	private bool isPressed;

	private Text text;

	private Image image;

	// Use this for initialization
	void Start () {
		// Components are looked up once here, and the handlers test the GameObject fields rather
		// than these components.
		if ( Text != null )
		{
			text = Text.GetComponent<Text>();
		}
		if ( Icon != null )
		{
			image = Icon.GetComponent<Image>();
		}
	}

	/// <summary>
	/// These four public methods have empty bodies and change nothing.
	/// </summary>
	public void ButtonPressed() {
	}

	public void ButtonExit() {
	}

	public void ButtonEnter() {
	}

	public void ButtonReleased() {

	}

	public void OnPointerDown(PointerEventData eventData) {
		isPressed = true;
		if ( Text != null )
		{
			text.color = this.PressedTextColor;
		}
		if ( Icon != null )
		{
			image.color = this.PressedTextColor;
		}

	}

	public void OnPointerUp(PointerEventData eventData) {
		isPressed = false;
		if ( Text != null )
		{
			text.color = this.OrigTextColor;
		}
		if ( Icon != null )
		{
			image.color = this.OrigTextColor;
		}
	}

	public void OnPointerEnter(PointerEventData eventData) {
		// isPressed stays true after the pointer leaves until pointer-up, which is what lets
		// re-entry restore the pressed tint.
		if (isPressed) {
			if ( Text != null )
			{
				text.color = this.PressedTextColor;
			}
			if ( Icon != null )
			{
				image.color = this.PressedTextColor;
			}
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (isPressed) {
			if ( Text != null )
			{
				text.color = this.OrigTextColor;
			}
			if ( Icon != null )
			{
				image.color = this.OrigTextColor;
			}
		}
	}


}
