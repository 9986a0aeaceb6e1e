/*
 * Forwards pointer-down on this object to a UnityEvent whose listeners are set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonManager : MonoBehaviour, IPointerDownHandler {

	[SerializeField]
	public ButtonManagerEvent OnPointerDownEvent;

	public void OnPointerDown(PointerEventData eventData) {
		this.OnPointerDownEvent.Invoke ();
	}
}

[System.Serializable]
public class ButtonManagerEvent : UnityEvent {
}
