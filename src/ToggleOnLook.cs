/*
 * Turns this object's Collider on while the pointer hovers over it and off when it leaves; Start
 * caches the Collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleOnLook : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    Collider col;

    void Start()
    {
        col = GetComponent<Collider>();

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        col.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        col.enabled = false;
    }
}
