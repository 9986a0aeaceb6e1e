using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Swaps the model colour and icon sprite while the pointer is over the button.
/// </summary>
public class Button3DEffectManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public GameObject Model;
	public Color OnLookColor;
	public Image Icon;
	public Sprite OnLookIcon;

	Color OrigColor;
	Sprite OrigSprite;
	MaterialManager ModelMatMan;

	// Use this for initialization
	void Awake () {
		// Originals are captured once at Awake, before any OnDisable, so later changes to the base
		// colour or sprite are overwritten on exit.
		this.OrigSprite = this.Icon.sprite;
		this.ModelMatMan = this.Model.GetComponent<MaterialManager> ();
		this.OrigColor = ModelMatMan.Color;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		this.ModelMatMan.Color = OnLookColor;
		this.Icon.sprite = OnLookIcon;
	}

	public void OnPointerExit(PointerEventData eventData) {
		this.ModelMatMan.Color = OrigColor;
		this.Icon.sprite = OrigSprite;
	}

	/// <summary>
	/// Restores the originals so a button hidden while hovered does not reappear highlighted.
	/// </summary>
	public void OnDisable() {
		this.ModelMatMan.Color = OrigColor;
		this.Icon.sprite = OrigSprite;
	}
}
