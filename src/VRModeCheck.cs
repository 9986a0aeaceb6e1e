/*
 * Holds Inspector references to a logo RectTransform and two GameObjects; declares no methods.
 */
using UnityEngine;

public class VRModeCheck : MonoBehaviour {

    public RectTransform LogoTransfrom;
    public GameObject Share;
    public GameObject VRSwitch;
}
