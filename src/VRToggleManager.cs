/*
 * Switches between two objects so that only one of OnState and OffState is active.
 */
using UnityEngine;

public class VRToggleManager : MonoBehaviour
{
    public GameObject OnState;
    public GameObject OffState;

    public void SetOn()
    {
        OnState.SetActive(true);
        OffState.SetActive(false);
    }

    public void SetOff()
    {
        OnState.SetActive(false);
        OffState.SetActive(true);
    }
}
