/*
 * Lets a pointer drag spin Sphere about its up axis and fires OnClick on release when no drag
 * happened in between. OnDrag sets isDragged and OnPointerUp clears it, so press, drag and release
 * are told apart by that flag alone.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Serializable so the event can be wired up in the inspector.
/// </summary>
[System.Serializable]
public class SceneDragManagerEvent : UnityEngine.Events.UnityEvent { }

public class SceneDragManager : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField]
    public SceneDragManagerEvent OnClick;
    public GameObject Sphere;
    
    private bool isPressed;
    private bool isDragged;
    public bool Interactable = true;

    /// <summary>
    /// Rotates even when Interactable is false.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {
        // Horizontal pointer movement divided by 10 gives degrees, so 50 pixels turn the sphere 5
        // degrees.
        Sphere.transform.Rotate(Vector3.up * eventData.delta.x / 10);
        isDragged = true;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (Interactable) {
            isPressed = true;
        }
    }

    /// <summary>
    /// When Interactable is false nothing resets, so a drag during that time still blocks the click
    /// on the next release after it is re-enabled.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (Interactable) {
            if (!isDragged) {
                OnClick.Invoke();
            }
            isPressed = false;
            isDragged = false;        
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
    }

    public void OnPointerExit(PointerEventData eventData) {
    }
}
