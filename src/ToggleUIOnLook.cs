/*
 * OnClick makes this Image and its optional Icon child ignore raycasts; OnPointerExit makes both
 * hit again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleUIOnLook : MonoBehaviour, IPointerExitHandler
{

    Image image;
    Image icon;
    void Start()
    {
        image = GetComponent<Image>();
        // The "Icon" child is optional.
        Transform iconTransform = transform.FindChild("Icon");
        if (iconTransform != null)
            icon = iconTransform.GetComponent<Image>();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        image.raycastTarget = true;
        if (icon != null)
            icon.raycastTarget = true;
    }

    public void OnClick()
    {
        // When Start found no Icon child, only the Image changes.
        image.raycastTarget = false;
        if (icon != null)
            icon.raycastTarget = false;
    }
}
