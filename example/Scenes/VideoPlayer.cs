using UnityEngine;
using B = Build;

/// <summary>
/// The VideoPlayer scene: "Scripts" with VideoPlayerSceneMananger and the player, the video
/// spheres, the 3D and 2D pause menus, the loading intros, the covers, the audio group of the baked
/// video and the platform's cameras.
/// </summary>
public static class VideoPlayerScene
{
	public static void Build()
	{
		GameObject scripts = B.Go("Scripts");
		VideoPlayerSceneMananger vp = scripts.AddComponent<VideoPlayerSceneMananger>();
		scripts.AddComponent<MediaPlayerCtrl>();
		scripts.AddComponent<AudioSource>();
		scripts.AddComponent<PauseHandler>();
		Rig.Cameras();
		AudioSource sounds = B.Go("Sounds").AddComponent<AudioSource>();

		// The ambience played in sync with the baked video "v5.mp4".
		GameObject group = B.Go("AudioGroup v5", null, false);
		AudioGroupManager audio = group.AddComponent<AudioGroupManager>();
		foreach(string name in new[] { "Ambience", "Voice" })
		{
			AudioSource source = B.Go(name, group.transform).AddComponent<AudioSource>();
			source.clip = AudioClip.Create("v5 " + name, 3f);
			source.playOnAwake = false;
			audio.AudioSources.Add(source);
		}
		vp.AudioGroups.Add(new AudioGroupManagersDict("v5", audio));

		Transform spheres = B.Go("Spheres").transform;
		vp.Sphere = B.Go("Sphere", spheres, false);
		vp.SphereL = B.Go("SphereL", spheres, false);
		vp.SphereR = B.Go("SphereR", spheres, false);
		vp.SphereLFlipped = B.Go("SphereLFlipped", spheres, false);
		vp.SphereRFlipped = B.Go("SphereRFlipped", spheres, false);

		// 3D: the pause menu, turned towards the viewer when opened; closing hides it.
		vp.PauseMenuHolder = B.Go("PauseMenuHolder");
		vp.PauseMenuHolder.transform.position = new Vector3(0f, 0f, 2f);
		vp.PauseMenu3D = PauseMenu("PauseMenu3D", vp.PauseMenuHolder.transform, vp, sounds);
		vp.PauseMenu3D.GetComponent<EasyTween>().CloseEnd.AddPersistentListener(vp.PauseMenu3D, "SetActive", false);
		vp.PauseMenu3DCover = B.Image("PauseMenu3DCover", vp.PauseMenuHolder.transform, false).gameObject;
		vp.Loading3D = Loading("Loading3D", null);
		vp.LoadingProgress3D = vp.Loading3D.transform.FindChild("Progress").gameObject;

		// 2D: the screen canvas; a click on the drag area (not a drag) opens the pause menu.
		Transform ui = B.Ui("Canvas2D").transform;
		vp.PauseMenu2DDrag = B.Image("PauseMenu2DDrag", ui, false).gameObject;
		SceneDragManager drag = vp.PauseMenu2DDrag.AddComponent<SceneDragManager>();
		drag.Sphere = spheres.gameObject;
		drag.OnClick.AddPersistentListener(vp, "CheckPauseVideo");
		// Its buttons are shown while it is open.
		vp.PauseMenu2D = PauseMenu("PauseMenu2D", ui, vp, sounds);
		Transform box = vp.PauseMenu2D.transform.FindChild("Box");
		(vp.PauseMenu2DButtonBack = box.FindChild("Back").gameObject).SetActive(false);
		(vp.PauseMenu2DButtonRestart = box.FindChild("Restart").gameObject).SetActive(false);
		(vp.PauseMenu2DButtonContinue = box.FindChild("Continue").gameObject).SetActive(false);
		vp.PauseMenu2DCover = B.Image("PauseMenu2DCover", ui, false).gameObject;

		// The first-time video controls popup; closing hides it.
		Transform navBox = B.Popup("NavPopup", ui);
		vp.NavPopup = navBox.parent.gameObject;
		vp.NavPopup.GetComponent<EasyTween>().CloseEnd.AddPersistentListener(vp.NavPopup, "SetActive", false);
		Menu3DScene.Button("OK", navBox, vp, "VideoPlayerNavOK", sounds);

		vp.Loading = Loading("Loading", ui);
		vp.LoadingProgress = vp.Loading.transform.FindChild("Progress").gameObject;
		vp.Cover = B.Tween(B.Image("Cover", ui, false).gameObject).gameObject;
		// CoverIn clears and goes away once opened.
		vp.CoverIn = B.Image("CoverIn", ui, false).gameObject;
		B.Tween(vp.CoverIn).OpenEnd.AddPersistentListener(vp.CoverIn, "SetActive", false);

		B.SceneTransitionObject();
	}

	// A pause menu with its Box and the Restart, Continue and Back buttons; its tween's ends are
	// wired to the transition handlers.
	static GameObject PauseMenu(string name, Transform parent, VideoPlayerSceneMananger vp, AudioSource sounds)
	{
		Transform box = B.Popup(name, parent, vp, "PauseVideoTransitionInComplete", "PauseVideoTransitionOutComplete");
		Menu3DScene.Button("Restart", box, vp, "RestartVideo", sounds);
		Menu3DScene.Button("Continue", box, vp, "ContinueVideo", sounds);
		Menu3DScene.Button("Back", box, vp, "GoBackToMenu", sounds);
		return box.parent.gameObject;
	}

	static GameObject Loading(string name, Transform parent)
	{
		GameObject go = B.Ui(name, parent, false);
		B.Tween(go);
		B.Image("Progress", go.transform);
		return go;
	}
}
