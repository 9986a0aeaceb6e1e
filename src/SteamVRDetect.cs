/*
 * At scene start, shows or logs a message when no SteamVR mode is set; otherwise disables the gaze
 * reticle for good in the Vive mode and loads the Preload scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamVRDetect : MonoBehaviour {

	public UnityEngine.UI.Text Text;

	// Use this for initialization
	void Start () 
	{
		Debug.Log("SteamVRDetect Start - Mode: " + MainController.SteamVRMode.ToString());

		if(MainController.SteamVRMode == MainController.SteamVRModes.None)
		{
			if(Text != null)
			{
				Text.text = "VR Device Not Detected";
			}
			else { Debug.Log("VR Device Not Detected"); }
		}
		else
		{
			if(MainController.SteamVRMode == MainController.SteamVRModes.Vive)
			{
				GazeInputModuleSpecialCrosshair.ReticlePerminentlyDisabled = true;
			}

            SceneManager.LoadScene("Preload");
		}
	}
}
