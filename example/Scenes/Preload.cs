using UnityEngine;
using UnityEngine.UI;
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

		GameObject intro = B.Ui("IntroCanvas", null, true, 720, 1280);
		intro.AddComponent<IntroCanvasManager>();
		B.Image("Background", intro.transform).color = Color.black;
		B.Image("Logo", intro.transform);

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
		GameObject canvas = B.Ui("Canvas", null, true, 1280, 720);
		B.Go("Scripts").AddComponent<SteamVRDetect>().Text = B.Text("Text", canvas.transform);
	}

	/// <summary>
	/// Headset preloader: splash with version, the no-connection popup, the camera rigs.
	/// </summary>
	public static void Preload()
	{
		B.SceneTransitionObject();
		Rig.Cameras();
		GameObject canvas = B.Ui("Canvas", null, true, 1280, 720);
		GameObject scripts = B.Go("Scripts");
		PreloadSceneManager preload = scripts.AddComponent<PreloadSceneManager>();
		preload.VersionText = B.Text("Version", canvas.transform);
		preload.ViveTexture = new Texture2D(1, 1);
		preload.NoConnectionPopup = Popup("NoConnectionPopup", canvas.transform, "No connection. Connect to a network to see the latest videos.");
		B.Button("OK", Box(preload.NoConnectionPopup), preload, "HideNoConnection");
	}

	public static void Blank()
	{
		B.SceneTransitionObject();
	}

	// AndroidPermissions with its three prompts, each with the buttons of its choices
	static AndroidPermissions Permissions(GameObject scripts)
	{
		AndroidPermissions p = scripts.AddComponent<AndroidPermissions>();
		GameObject canvas = B.Ui("PermissionCanvas", null, true, 720, 1280);
		p.PermissionPrompt = Prompt("PermissionPrompt", canvas, "The app needs storage access to save videos.");
		B.Button("Allow", p.PermissionPrompt.transform, p, "CheckPermission");
		B.Button("Quit", p.PermissionPrompt.transform, p, "ShowPermission");
		p.PermissionPromptDenied = Prompt("PermissionPromptDenied", canvas, "Storage access was denied.");
		B.Button("Retry", p.PermissionPromptDenied.transform, p, "CheckPermission");
		B.Button("Quit", p.PermissionPromptDenied.transform, p, "ShowPermission");
		p.PermissionPromptBlocked = Prompt("PermissionPromptBlocked", canvas, "Allow storage access in the app settings.");
		B.Button("Settings", p.PermissionPromptBlocked.transform, p, "ShowAndroidAppSettings");
		B.Button("Quit", p.PermissionPromptBlocked.transform, p, "ShowPermission");
		return p;
	}

	static GameObject Prompt(string name, GameObject canvas, string text)
	{
		GameObject prompt = B.Ui(name, canvas.transform, false);
		B.Text("Text", prompt.transform, text);
		return prompt;
	}

	/// <summary>
	/// A popup as the scenes hold them: a hidden object with a tween, and a hidden child "Box"
	/// with its own tween and a "Text"; opening each tween shows it, closing hides it again.
	/// </summary>
	public static GameObject Popup(string name, Transform parent, string text)
	{
		GameObject popup = B.Ui(name, parent, false);
		B.Tween(popup);
		GameObject box = B.Ui("Box", popup.transform, false);
		B.Tween(box);
		B.Text("Text", box.transform, text);
		return popup;
	}

	public static Transform Box(GameObject popup)
	{
		return popup.transform.FindChild("Box");
	}
}
