using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = MainController;

/// <summary>
/// Base of the job tests: the example started and driven by its input commands; looks into its scenes.
/// </summary>
public abstract class Jobs : Harness
{
	public const string Tiles2D = "Canvas/CanvasInner/ScrollMask/Tiles/";
	public const string Pages = "Menu/Main/Tiles/Pages/";

	/// <summary>A fresh app run also forgets the scene the analytics saw last (a static the engine's reset leaves).</summary>
	protected Jobs()
	{
		typeof(CustomUnityAnalytics).GetField("CurrentScene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "");
	}

	/// <summary>Input lines as the user or the device gives them.</summary>
	public static void Do(params string[] lines)
	{
		foreach(string line in lines) ExampleApp.Command(line);
	}

	public static GameObject Go(string path)
	{
		GameObject go = ExampleApp.Find(path);
		Assert.True(go != null, "no object at " + path);
		return go;
	}

	public static bool On(string path)
	{
		GameObject go = ExampleApp.Find(path);
		return go != null && go.activeInHierarchy;
	}

	public static string Text(string path) => Go(path).GetComponent<Text>().text;
	public static bool Opened(string path) => Go(path).GetComponent<EasyTween>().IsObjectOpened();
	public int Count(string text) => (Log.Length - Log.Replace(text, "").Length) / text.Length;
	public static bool Event(string name) => UnityEngine.Analytics.Analytics.Events.Any(e => e.name == name);

	/// <summary>What an earlier run left: disclaimer agreed, viewer question answered.</summary>
	public static void Returning(M.VRDisplayModes mode = M.VRDisplayModes.Display2D)
	{
		M.HasDisclaimerBeenAgreed = true;
		M.IsFirstRun = false;
		M.VRDisplayMode = mode;
	}

	/// <summary>Android start until the 2D menu is up; its tiles named Tile0.. by index.</summary>
	public void Menu2D(string content = null)
	{
		int n = Count("SceneManager2D StartScene");
		Start("Android", content);
		Assert.True(Until(() => Count("SceneManager2D StartScene") > n));
		Do("wait 1.5");
		Name2D();
	}

	public static void Name2D()
	{
		foreach(TileManager t in UnityEngine.Object.FindObjectsOfType<TileManager>()) t.name = "Tile" + t.Idx;
	}

	/// <summary>Start until the 3D menu's main page is open (disclaimer agreed before); its tiles named T0.. by index.</summary>
	public void Menu3D(string platform = "GearVR", string content = null)
	{
		M.HasDisclaimerBeenAgreed = true;
		Start(platform, content);
		InMenu3D();
	}

	/// <summary>Frames until the 3D menu's main page is open; its tiles named T0.. by index.</summary>
	public static void InMenu3D()
	{
		Assert.True(Until(() => On("Menu/Main") && Opened("Menu/Main"), 30));
		Do("wait 1");
		Name3D();
	}

	public static void Name3D()
	{
		foreach(Tile3DManager t in UnityEngine.Object.FindObjectsOfType<Tile3DManager>()) t.name = "T" + t.TileData.idx;
	}

	/// <summary>A texture's pixel as RGBA bytes, e.g. "FF-00-00-FF" (the stand-in keeps them unexposed).</summary>
	public static string Pixel(Texture2D t, int x, int y)
	{
		byte[] p = (byte[])typeof(Texture2D).GetField("pixels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(t);
		return BitConverter.ToString(p, (y * t.width + x) * 4, 4);
	}

	public override void Dispose()
	{
		GazeInputModuleSpecialCrosshair.ReticlePerminentlyDisabled = false;
		M.DebugPopups = M.DisableDownloadOverCell = false;
		base.Dispose();
	}
}
