using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VR;

/// <summary>
/// The start: plays the engine's part. Registers the scenes, loads the platform's first one with
/// the first frame and runs frames of 1/30 s; input comes as one command a line.
/// </summary>
public static class ExampleApp
{
	public const float Delta = 1f / 30f;

	/// <summary>The platform given to Start: the desktop start scene builds its MainController for it.</summary>
	public static MainController.Platforms Platform;

	/// <summary>Whether wait keeps pace with the clock, as the engine's frames do (the start's own run).</summary>
	public static bool Paced;

	static string Repo([CallerFilePath] string file = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), ".."));
	}

	public static void Start(string platform = "Android", string content = null, string data = null)
	{
		EngineHost.Reset();
		Platform = (MainController.Platforms)Enum.Parse(typeof(MainController.Platforms), platform, true);

		data = Path.GetFullPath(data ?? Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N").Substring(0, 8)));
		Directory.CreateDirectory(data);
		Console.WriteLine("ExampleApp data folder " + data);
		Application.persistentDataPath = data;
		Application.temporaryCachePath = Path.Combine(data, "cache");
		Application.streamingAssetsPath = Path.Combine(Repo(), "stubs", "content", "StreamingAssets");

		content = content ?? Path.Combine(Repo(), "stubs", "content");
		if(Directory.Exists(content))
		{
			content = new Uri(Path.GetFullPath(content)).AbsoluteUri;
		}
		MainConfig.ContentUrl = content.EndsWith("/") ? content : content + "/";

		VRDevice.model = Platform == MainController.Platforms.Vive ? "Vive MV" : Platform == MainController.Platforms.GearVR ? "GearVR" :
			Platform == MainController.Platforms.Android ? "" : "Oculus Rift CV1";

		EngineHost.RegisterScene("PreloadCB", PreloadScenes.PreloadCB);
		EngineHost.RegisterScene("PreloadGVR", PreloadScenes.PreloadGVR);
		EngineHost.RegisterScene("SteamVRStart", PreloadScenes.SteamVRStart);
		EngineHost.RegisterScene("Preload", PreloadScenes.Preload);
		EngineHost.RegisterScene("Blank", PreloadScenes.Blank);
		EngineHost.RegisterScene("Menu2D", Menu2DScene.Build);
		EngineHost.RegisterScene("Menu3D", Menu3DScene.Build);
		EngineHost.RegisterScene("VideoPlayer", VideoPlayerScene.Build);

		// Loaded at the end of the first frame: the device's state given before it is what the app finds
		UnityEngine.SceneManagement.SceneManager.LoadScene(Platform == MainController.Platforms.Android ? "PreloadCB" :
			Platform == MainController.Platforms.GearVR ? "PreloadGVR" : "SteamVRStart");
	}

	/// <summary>
	/// One input command, as the device delivers it; every command but wait and show runs one frame.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		string arg = words.Length > 1 ? words[1].Trim() : "";

		switch(words[0])
		{
			case "wait":
				Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "show":
				GameObject shown = Find(arg);
				if(shown == null) Console.WriteLine("ExampleApp show: no object at " + arg);
				else Show(shown, "");
				return;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "click":
				Click(arg);
				break;
			case "tap":
				Input.PressMouseButton(0);
				break;
			case "back":
				if(Cardboard.SDK != null) Cardboard.SDK.BackButtonPressed = true;
				else Console.WriteLine("ExampleApp back: no Cardboard rig");
				break;
			case "type":
				string[] typed = arg.Split(new[] { ' ' }, 2);
				GameObject field = Find(typed[0]);
				if(field == null || field.GetComponent<InputField>() == null) Console.WriteLine("ExampleApp type: no input field at " + typed[0]);
				else field.GetComponent<InputField>().text = typed.Length > 1 ? typed[1] : "";
				break;
			case "gaze":
				EventSystem.PointerTarget = arg == "none" ? null : Find(arg);
				break;
			case "orientation":
				Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), arg, true);
				break;
			case "headset":
				OVRPlugin.userPresent = arg == "on";
				if(arg == "none") VRDevice.model = "";
				break;
			case "network":
				Application.internetReachability = arg == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork :
					arg == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable;
				break;
			case "permission":
				AndroidJavaClass.PermissionState = arg == "granted" ? "PERMISSION_GRANTED" :
					arg == "denied" ? "PERMISSION_DENIED" : arg == "blocked" ? "PERMISSION_BLOCKED_OR_NEVER_ASKED" : null;
				break;
			case "focus":
				EngineHost.SetFocus(bool.Parse(arg));
				break;
			case "quit":
				EngineHost.Quit();
				return;
			default:
				Console.WriteLine("ExampleApp unknown command: " + line);
				return;
		}
		EngineHost.Frame(Delta);
	}

	/// <summary>
	/// The object at a scene path "Root/Child/...", inactive ones included; "Name#N" is the N-th of
	/// the children so named, from 1. Null when there is none.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach(GameObject root in EngineHost.Roots.Where(r => r != null && r.name == names[0]))
		{
			Transform t = root.transform;
			for(int i = 1; t != null && i < names.Length; i++)
			{
				string[] name = names[i].Split('#');
				t = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.name == name[0])
					.Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0).FirstOrDefault();
			}
			if(t != null) return t.gameObject;
		}
		return null;
	}

	// Frames until `seconds` have passed; paced, each frame ends no sooner than the clock reaches it
	static void Wait(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for(double passed = Delta; passed < seconds + Delta - 1e-4; passed += Delta)
		{
			EngineHost.Frame(Delta);
			if(Paced) Thread.Sleep(Math.Max(0, (int)(passed * 1000 - clock.ElapsedMilliseconds)));
		}
	}

	// A pointer pressed and released on the object: the handlers up its hierarchy get down, up and click
	static void Click(string path)
	{
		GameObject go = Find(path);
		if(go == null || !go.activeInHierarchy)
		{
			Console.WriteLine("ExampleApp click: no active object at " + path);
			return;
		}
		PointerEventData e = new PointerEventData(EventSystem.current);
		e.pointerPress = go;
		ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerClickHandler);
	}

	// The object's and its children's active state and texts (fields' texts, progress fills), one
	// a line; an inactive child's own children are left out
	static void Show(GameObject go, string indent)
	{
		Text text = go.GetComponent<Text>();
		InputField field = go.GetComponent<InputField>();
		Image image = go.GetComponent<Image>();
		Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + (text != null ? ": " + text.text : "") +
			(field != null ? ": " + field.text : "") + (image != null && image.fillAmount < 1 ? ": " + image.fillAmount : ""));
		for(int i = 0; go.activeSelf && i < go.transform.childCount; i++)
		{
			Show(go.transform.GetChild(i).gameObject, indent + "  ");
		}
	}

	static int Main(string[] args)
	{
		string platform = "Android", content = null, data = null;
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			if(args[i] == "--platform") platform = args[i + 1];
			else if(args[i] == "--content") content = args[i + 1];
			else if(args[i] == "--data") data = args[i + 1];
		}
		Start(platform, content, data);
		Paced = true;

		// Until quit, the app quitting itself, or the end of input, which quits as the engine does
		string line;
		while(!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if(line.Trim() == "quit") break;
			Command(line);
		}
		EngineHost.Quit();
		return 0;
	}
}
