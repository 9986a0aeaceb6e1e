using UnityEngine;
using UnityEngine.EventSystems;
using B = Build;

/// <summary>
/// The camera rigs: the Cardboard rig prefab and each scene's CameraManager with the GearVR, Vive
/// and SteamVR Rift rigs. Every rig has Head/Main Camera/ReticleHolder and an EventSystem child
/// with the gaze modules.
/// </summary>
public static class Rig
{
	/// <summary>
	/// The scene's "Cameras" object: CameraManager with the Cardboard prefab (in this scene's
	/// Prefabs), the Oculus rig (on in a GearVR or Rift build) and the Vive and SteamVR Rift rigs, which
	/// CameraManager turns on for their platform.
	/// </summary>
	public static CameraManager Cameras(GameObject camera2D = null)
	{
		GameObject go = B.Go("Cameras");
		CameraManager cm = go.AddComponent<CameraManager>();
		cm.Camera2D = camera2D;
		// The Cardboard rig prefab, saved inactive: CameraManager turns its copy on.
		cm.CameraCBPrefab = Body("CardboardMain", B.Prefabs(), false);
		cm.CameraCBPrefab.AddComponent<Cardboard>();
		cm.CameraVRHead = Head(Body("OVRCameraRig", go.transform, MainController.Platform == MainController.Platforms.GearVR ||
			MainController.Platform == MainController.Platforms.Rift));
		cm.CameraVIVEHead = Head(cm.CameraVIVEBase = Body("[CameraRig]", go.transform, false));
		cm.CameraSteamRiftHead = Head(cm.CameraSteamRiftBase = Body("SteamRiftRig", go.transform, false));
		return cm;
	}

	static GameObject Head(GameObject rig)
	{
		return rig.transform.FindChild("Head/Main Camera").gameObject;
	}

	static GameObject Body(string name, Transform parent, bool active)
	{
		GameObject rig = B.Go(name, parent, active);
		GameObject cam = B.Go("Main Camera", B.Go("Head", rig.transform).transform);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		ReticleIconManager r = B.Go("ReticleHolder", cam.transform).AddComponent<ReticleIconManager>();
		r.DefaultOuter = B.Image("DefaultOuter", r.transform).gameObject;
		r.DefaultInner = B.Image("DefaultInner", r.transform).gameObject;
		r.GazeBG = B.Image("GazeBG", r.transform, false).gameObject;
		r.GazeFG = B.Image("GazeFG", r.transform, false).gameObject;
		r.DefaultOuterColour = r.DefaultInnerColour = Color.white;
		GameObject es = B.Go("EventSystem", rig.transform);
		es.AddComponent<EventSystem>();
		es.AddComponent<GazeInputModuleSpecial>();
		es.AddComponent<GazeInputModuleSpecialCrosshair>();
		return rig;
	}
}
