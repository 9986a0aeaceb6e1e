/*
 * Reads the storage-permission state from the current Android activity and routes the user from
 * it. A granted state continues loading through whichever preload manager is assigned. The
 * blocked, denied and unknown states each show their own prompt. The settings path opens the app's
 * system settings, then quits the app once it regains focus.
 */
using UnityEngine;

public class AndroidPermissions : MonoBehaviour
{


	public enum AndroidPermission
	{
		WRITE_EXTERNAL_STORAGE
	}
				  

	private const string WRITE_EXTERNAL_STORAGE = "WRITE_EXTERNAL_STORAGE";
	/// <summary>
	/// These strings must match exactly what the activity's checkPermission returns; any other
	/// value falls through to the first prompt.
	/// </summary>
	private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
	private const string PERMISSION_DENIED = "PERMISSION_DENIED";
	private const string PERMISSION_BLOCKED_OR_NEVER_ASKED = "PERMISSION_BLOCKED_OR_NEVER_ASKED";



	public GameObject PermissionPrompt; //before check permission
	public GameObject PermissionPromptDenied; // after no access
	public GameObject PermissionPromptBlocked; // never ask again
	public PreloadSceneManager2D PreloadCB;
	public PreloadGVR PreloadGVR;
	/// <summary>
	/// Set only after the app settings screen is opened, so that OnApplicationFocus quits when the
	/// user comes back.
	/// </summary>
	private bool SettingsShown;

	void Start ()
	{
		CheckPermission ();
	}

	/// <summary>
	/// Every show method calls this first, so at most one of the three prompts is visible at a
	/// time.
	/// </summary>
	void ResetPrompts ()
	{
		PermissionPrompt.SetActive (false);
		PermissionPromptDenied.SetActive (false);
		PermissionPromptBlocked.SetActive (false);
	}

	public void CheckPermission ()
	{
		Debug.Log ("AndroidPermissions CheckPermission");
		ResetPrompts ();
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		// Calls the Java method checkPermission on the activity, passing the activity and 0, and
		// gets back one of the state strings.
		string permissionState = activity.Call<string> ("checkPermission", activity, 0);
		Debug.Log ("AndroidPermissions CheckPermission " + permissionState);
		if (permissionState == PERMISSION_GRANTED) {
			// PreloadCB takes precedence over PreloadGVR; if neither is assigned, a granted
			// permission continues nothing.
			if (PreloadCB != null) {
				PreloadCB.ContinueLoading ();
			} else if (PreloadGVR != null) {
				PreloadGVR.ContinueLoading ();
			}
		} else if (permissionState == PERMISSION_BLOCKED_OR_NEVER_ASKED) {
			ShowPermissionsBlockedPrompt ();
		} else if (permissionState == PERMISSION_DENIED) {
			ShowPermissionDeniedPrompt ();
		} else {
			ShowPermissionPrompt ();
		}
	}

	public void ShowPermissionPrompt ()
	{
		Debug.Log ("AndroidPermissions ShowPermissionPrompt");
		ResetPrompts ();
		PermissionPrompt.SetActive (true);
	}

	void ShowPermissionDeniedPrompt ()
	{
		Debug.Log ("AndroidPermissions ShowPermissionDeniedPrompt");
		ResetPrompts ();
		PermissionPromptDenied.SetActive (true);
	}

	public void ShowPermission ()
	{
		Debug.Log ("AndroidPermissions ShowPermission");
		ResetPrompts ();
		Application.Quit ();
	}

	void ShowPermissionsBlockedPrompt ()
	{
		Debug.Log ("AndroidPermissions ShowAndroidAppSettingsPrompt");
		ResetPrompts ();
		PermissionPromptBlocked.SetActive (true);
	}

	public void ShowAndroidAppSettings ()
	{
		Debug.Log ("AndroidPermissions ShowAndroidAppSettings");
		ResetPrompts ();
		// When PreloadGVR is assigned, the app quits instead of opening settings, so SettingsShown
		// stays false.
		if (PreloadGVR != null) {
			Application.Quit ();
		} else {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			activity.Call ("showAppSettings", activity);
			SettingsShown = true;
		}
	}

	void OnApplicationFocus (bool focusState)
	{
		Debug.Log ("AndroidPermissions OnAllpicationFocus State:" + focusState + ":" + SettingsShown);
		// Quitting happens only on regaining focus after settings were opened, not on losing it.
		if (focusState) {
			if (SettingsShown) {
				Application.Quit ();
			}
		}
	}
}
