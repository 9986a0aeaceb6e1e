using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VR;

/// <summary>
/// The start: plays the engine's part. Registers the scenes, loads the platform's first one and
/// runs frames at a fixed 1/30 s; input comes as one command a line.
/// </summary>
public static class ExampleApp
{
	public const float Delta = 1f / 30f;

	/// <summary>The platform given to Start: the desktop start scene builds its MainController for it.</summary>
	public static MainController.Platforms Platform;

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

		bool android = Platform == MainController.Platforms.Android || Platform == MainController.Platforms.GearVR;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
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

		EngineHost.LoadScene(Platform == MainController.Platforms.Android ? "PreloadCB" :
			Platform == MainController.Platforms.GearVR ? "PreloadGVR" : "SteamVRStart");
		EngineHost.Frame(Delta);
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
				EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture), Delta);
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
			case "press":
				Press(arg);
				break;
			case "gaze":
				EventSystem.PointerTarget = arg == "none" ? null : Find(arg);
				break;
			case "orientation":
				Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), arg, true);
				break;
			case "headset":
				OVRPlugin.userPresent = arg == "on";
				break;
			case "network":
				Application.internetReachability = arg == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork :
					arg == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable;
				break;
			case "permission":
				AndroidJavaClass.PermissionState = arg == "granted" ? "PERMISSION_GRANTED" :
					arg == "denied" ? "PERMISSION_DENIED" : "PERMISSION_BLOCKED_OR_NEVER_ASKED";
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
	/// The object at a scene path "Root/Child/...", inactive ones included; null when there is none.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split(new[] { '/' }, 2);
		Transform found = EngineHost.Roots.Where(r => r != null && r.name == names[0])
			.Select(r => names.Length == 1 ? r.transform : r.transform.Find(names[1])).FirstOrDefault(t => t != null);
		return found == null ? null : found.gameObject;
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

	// What a scene button wired to COMPONENT.METHOD does: the method run on the active component of that type
	static void Press(string arg)
	{
		string[] words = arg.Split(new[] { ' ' }, 2);
		int dot = words[0].LastIndexOf('.');
		Type type = typeof(MainController).Assembly.GetType(words[0].Substring(0, dot));
		UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
		MethodInfo method = type == null ? null : type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == words[0].Substring(dot + 1) && m.GetParameters().Length == words.Length - 1);
		if(target == null || method == null)
		{
			Console.WriteLine("ExampleApp press: nothing answers " + arg);
			return;
		}
		object[] args = new object[words.Length - 1];
		if(args.Length == 1)
		{
			Type p = method.GetParameters()[0].ParameterType;
			args[0] = p.IsEnum ? Enum.Parse(p, words[1], true) : Convert.ChangeType(words[1], p, CultureInfo.InvariantCulture);
		}
		method.Invoke(target, args);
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
