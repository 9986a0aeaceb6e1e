// Stand-in for the Cardboard SDK's component on the camera rig: the VR mode switch and the viewer's
// back button (the host presses it for one frame).
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    private static Cardboard sdk;

    static Cardboard()
    {
        EngineHost.OnReset += () => sdk = null;
    }

    /// <summary>
    /// The rig's instance (the first one awake), or an active one found in the world.
    /// </summary>
    public static Cardboard SDK
    {
        get
        {
            if (sdk == null) sdk = FindObjectOfType<Cardboard>();
            return sdk;
        }
    }

    public bool VRModeEnabled = true;

    private int backFrame = -1;

    /// <summary>
    /// True during one frame: set between frames it holds for the next frame only.
    /// </summary>
    public bool BackButtonPressed
    {
        get { return backFrame == Time.frameCount; }
        set { backFrame = value ? Time.frameCount + 1 : -1; }
    }

    void Awake()
    {
        if (sdk == null) sdk = this;
    }
}
