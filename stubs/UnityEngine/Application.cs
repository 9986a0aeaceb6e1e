// Stand-in for the Unity engine (UnityEngine): Application, Screen, SystemInfo and TouchScreenKeyboard,
// whose values the host sets (folders, reachability, orientation, device) and which record what the scripts ask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; set; }
		public static string temporaryCachePath { get; set; }
		public static string streamingAssetsPath { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		/// <summary>Every URL OpenURL was asked to open, in order.</summary>
		public static List<string> OpenedUrls { get; } = new List<string>();
		/// <summary>Set once Quit() was called.</summary>
		public static bool QuitRequested { get; private set; }

		static Application() { Reset(); EngineHost.OnReset += Reset; }

		static void Reset()
		{
			persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data");
			temporaryCachePath = Path.Combine(persistentDataPath, "cache");
			streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			OpenedUrls.Clear();
			QuitRequested = false;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application OpenURL " + url);
			OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Debug.Log("Application Quit");
			QuitRequested = true;
		}
	}

	public static class Screen
	{
		static ScreenOrientation orient;

		public static int width { get; set; }
		public static int height { get; set; }

		static Screen() { Reset(); EngineHost.OnReset += Reset; }

		static void Reset() { width = 1920; height = 1080; orient = ScreenOrientation.LandscapeLeft; }

		/// <summary>Turning between portrait and landscape swaps width and height, as a device's screen does.</summary>
		public static ScreenOrientation orientation
		{
			get => orient;
			set
			{
				orient = value;
				bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if ((portrait && width > height) || (landscape && height > width)) (width, height) = (height, width);
			}
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; }
		public static string operatingSystem { get; set; }
		/// <summary>Megabytes of memory.</summary>
		public static int systemMemorySize { get; set; }

		static SystemInfo() { Reset(); EngineHost.OnReset += Reset; }

		// Defaults: this desktop machine.
		static void Reset()
		{
			deviceModel = "Desktop PC";
			operatingSystem = RuntimeInformation.OSDescription;
			systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		}
	}

	public static class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }

		static TouchScreenKeyboard() { EngineHost.OnReset += () => hideInput = false; }
	}
}
