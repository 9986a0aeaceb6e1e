/*
 * Chooses and activates the camera rig for the current publish mode and platform, and finds the
 * active head camera. Awake stores the static Instance. In Cardboard mode it builds one persistent
 * Cardboard rig from a prefab; otherwise it turns on the SteamRift or VIVE rig. The static Enable
 * and Disable methods switch between the 2D camera and the Cardboard rig. In 3D they also set
 * stereo, field of view, gaze input and reticle.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	/// <summary>
	/// Should we not activate right away?
	/// </summary>
	public bool IsPreLoader;

	public GameObject CameraVRHead;

	public GameObject CameraVIVEHead;

	public GameObject CameraSteamRiftHead;

	public GameObject Camera2D;


	public GameObject CameraVRBase;

	public GameObject CameraVIVEBase;
	
	public GameObject CameraSteamRiftBase;

	public GameObject CameraCBPrefab;
	
	/// <summary>
	/// Static and kept across scene loads, so the rig is shared by every CameraManager and is built
	/// only once.
	/// </summary>
	public static GameObject CameraCBHead;
	
	public static GameObject CameraCBBase;

	/// <summary>
	/// Overwritten by each Awake, so the last manager to wake wins. EnableCardboardCamera and
	/// DisableCardboardCamera dereference it.
	/// </summary>
	static CameraManager Instance;

	public static GameObject GetCurrentCameraHead()
	{
		// Checked in fixed priority: VR, VIVE, SteamRift, 2D, then Cardboard. Returns null if no
		// Instance exists or none is active.
		if (Instance && Instance.CameraVRHead && Instance.CameraVRHead.activeInHierarchy) 
		{
			return Instance.CameraVRHead;
		} 
		else if (Instance && Instance.CameraVIVEHead && Instance.CameraVIVEHead.activeInHierarchy) 
		{
			return Instance.CameraVIVEHead;
		} 
		else if (Instance && Instance.CameraSteamRiftHead && Instance.CameraSteamRiftHead.activeInHierarchy) 
		{
			return Instance.CameraSteamRiftHead;
		} 
		else if (Instance && Instance.Camera2D && Instance.Camera2D.activeInHierarchy) 
		{
			return Instance.Camera2D;
		} 
		else if (Instance && CameraCBHead && CameraCBHead.activeInHierarchy) 
		{
			return CameraCBHead;
		}

		return null;
	}

	/// <summary>
	/// Does nothing unless the publish mode is Cardboard, and needs the rig built in Awake.
	/// </summary>
	public static void EnableCardboardCamera(bool is3D)
	{
		if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard) 
		{
			if (Instance.Camera2D) 
			{
				Instance.Camera2D.SetActive (false);
			}
			CameraCBBase.SetActive(true);
			// 3D turns on stereo, a 60° field of view, both gaze input modules and the reticle. 2D
			// turns them off and widens the view to 90°.
			if (is3D) {
				CameraCBBase.GetComponent<Cardboard> ().VRModeEnabled = true;
				// Relies on the prefab having children named Head/Main Camera/ReticleHolder and
				// EventSystem.
				CameraCBBase.transform.FindChild ("Head").FindChild ("Main Camera").GetComponent<Camera> ().fieldOfView = 60f;
				CameraCBBase.transform.FindChild ("EventSystem").GetComponent<GazeInputModuleSpecial> ().enabled = true;
				CameraCBBase.transform.FindChild ("EventSystem").GetComponent<GazeInputModuleSpecialCrosshair> ().enabled = true;
				CameraCBBase.transform.FindChild ("Head").FindChild ("Main Camera").FindChild ("ReticleHolder").gameObject.SetActive (true);
			} else {
				CameraCBBase.GetComponent<Cardboard> ().VRModeEnabled = false;
				CameraCBBase.transform.FindChild ("Head").FindChild ("Main Camera").GetComponent<Camera> ().fieldOfView = 90f;
				CameraCBBase.transform.FindChild ("EventSystem").GetComponent<GazeInputModuleSpecialCrosshair> ().enabled = false;
				CameraCBBase.transform.FindChild ("EventSystem").GetComponent<GazeInputModuleSpecial> ().enabled = false;
				CameraCBBase.transform.FindChild ("Head").FindChild ("Main Camera").FindChild ("ReticleHolder").gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Reverses EnableCardboardCamera: turns off VR mode, hides the rig and shows the 2D camera.
	/// </summary>
	public static void DisableCardboardCamera()
	{
		if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard) 
		{
			CameraCBBase.GetComponent<Cardboard>().VRModeEnabled = false;
			CameraCBBase.SetActive (false);
			if(Instance.Camera2D) 
			{
				Instance.Camera2D.SetActive (true);
			}
		}
	}

	void Awake()
	{
		Instance = this;

		// Only the first Cardboard-mode manager builds the rig. Once it exists, control falls to
		// the platform checks below.
		if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard && CameraCBBase == null) {
			CameraCBBase = Instantiate(CameraCBPrefab);
			DontDestroyOnLoad(CameraCBBase);
			CameraCBHead = CameraCBBase.transform.FindChild("Head").FindChild("Main Camera").gameObject;

			// A preloader leaves the rig inactive until EnableCardboardCamera turns it on.
			if(!IsPreLoader) {
				CameraCBBase.SetActive(true);
			}

		} else if (MainController.Platform == MainController.Platforms.SteamRift) {
			
			if(CameraSteamRiftBase != null    )
			{
				CameraSteamRiftBase.SetActive(true);
			}
			
		}  else if (MainController.Platform == MainController.Platforms.Vive) {
			
			if(CameraVIVEBase != null    )
			{
				CameraVIVEBase.SetActive(true);
			}
			
		}

	
	}
}
