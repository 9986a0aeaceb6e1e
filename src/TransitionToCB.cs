using UnityEngine;

/// <summary>
/// Switches the screen to landscape on start
/// </summary>
public class TransitionToCB : MonoBehaviour {

    void Start()
    {
        // Any orientation set earlier is replaced here with fixed landscape.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
}
