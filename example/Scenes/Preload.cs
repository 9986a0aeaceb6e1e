using UnityEngine;
using B = Build;

/// <summary>
/// The start scenes of each build (PreloadCB, PreloadGVR, the desktop "SteamVRStart"), the
/// headset preloader "Preload" and the empty "Blank" shown between scenes on Cardboard.
/// </summary>
public static class PreloadScenes
{
	/// <summary>
	/// Android: the storage permission gate, then the splash (kept into Menu2D) and Menu2D.
	/// </summary>
	public static void PreloadCB()
	{
		B.SceneTransitionObject();
		B.MainControllerObject(MainController.Platforms.Android);

		GameObject intro = B.Ui("IntroCanvas");
		intro.AddComponent<IntroCanvasManager>();

		GameObject scripts = B.Go("Scripts");
		scripts.AddComponent<ClearPlayerPrefs>();
		PreloadSceneManager2D preload = scripts.AddComponent<PreloadSceneManager2D>();
		preload.IntroCanvas = intro;
		preload.VersionText = B.Text("Version", intro.transform);
		Permissions(scripts).PreloadCB = preload;
	}

	/// <summary>
	/// GearVR: the same permission gate, then Preload.
	/// </summary>
	public static void PreloadGVR()
	{
		B.SceneTransitionObject();
		B.MainControllerObject(MainController.Platforms.GearVR);
		GameObject scripts = B.Go("Scripts");
		Permissions(scripts).PreloadGVR = scripts.AddComponent<PreloadGVR>();
	}

	/// <summary>
	/// Desktop headsets: SteamVRDetect with its message text; the platform is the one the app was
	/// started for.
	/// </summary>
	public static void SteamVRStart()
	{
		B.SceneTransitionObject();
		B.MainControllerObject(ExampleApp.Platform);
		B.Go("Scripts").AddComponent<SteamVRDetect>().Text = B.Text("Text", B.Ui("Canvas").transform);
	}

	/// <summary>
	/// Headset preloader: splash with version, the no-connection popup, the camera rigs.
	/// </summary>
	public static void Preload()
	{
		B.SceneTransitionObject();
		Rig.Cameras();
		GameObject canvas = B.Ui("Canvas");
		GameObject scripts = B.Go("Scripts");
		PreloadSceneManager preload = scripts.AddComponent<PreloadSceneManager>();
		preload.VersionText = B.Text("Version", canvas.transform);
		Transform box = B.Popup("NoConnectionPopup", canvas.transform);
		preload.NoConnectionPopup = box.parent.gameObject;
		B.Button("OK", box, preload, "HideNoConnection");
	}

	public static void Blank()
	{
		B.SceneTransitionObject();
	}

	// AndroidPermissions with its three prompts, each with the buttons of its choices
	static AndroidPermissions Permissions(GameObject scripts)
	{
		AndroidPermissions p = scripts.AddComponent<AndroidPermissions>();
		Transform canvas = B.Ui("PermissionCanvas").transform;
		p.PermissionPrompt = Prompt("PermissionPrompt", canvas, p, "Allow", "CheckPermission");
		p.PermissionPromptDenied = Prompt("PermissionPromptDenied", canvas, p, "Retry", "CheckPermission");
		p.PermissionPromptBlocked = Prompt("PermissionPromptBlocked", canvas, p, "Settings", "ShowAndroidAppSettings");
		return p;
	}

	// A hidden prompt with the button of its choice and Quit
	static GameObject Prompt(string name, Transform canvas, AndroidPermissions p, string choice, string method)
	{
		GameObject prompt = B.Ui(name, canvas, false);
		B.Button(choice, prompt.transform, p, method);
		B.Button("Quit", prompt.transform, p, "ShowPermission");
		return prompt;
	}
}
