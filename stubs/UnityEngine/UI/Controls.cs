// Stand-in for the Unity engine (UnityEngine.UI): Selectable and the controls the scripts use (Button,
// Toggle, InputField), ScrollRect and AspectRatioFitter. A click on an interactable Button invokes onClick,
// one on an interactable Toggle flips it; the rest keep their values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public ColorBlock colors { get; set; } = new ColorBlock
		{
			normalColor = Color.white,
			highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f),
			pressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f),
			disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f),
			colorMultiplier = 1f,
			fadeDuration = 0.1f,
		};
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !interactable) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public bool isOn { get; set; }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !interactable) return;
			isOn = !isOn;
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : UIBehaviour
	{
		public bool vertical { get; set; } = true;
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public float aspectRatio { get; set; } = 1f;
	}
}
