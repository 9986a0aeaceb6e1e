/*
 * Starts the app on each platform build and checks what its first scenes show. It covers the 2D
 * menu on a Cardboard phone with each camera-permission prompt, the no-connection path on GearVR,
 * the headset check and the camera rigs on desktop, the catalogue loaded from a loopback server
 * and then from its saved copy, and the switch that clears the saved preferences. Each test calls
 * Start again as it needs, and the log builds up across those starts, which is why some waits
 * count lines instead of just looking for one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using M = MainController;

// The starts of each build, the content catalogue, the preference reset.
public class StartJobs : Jobs
{
	[Fact]
	public void J01_StartOnACardboardPhone()
	{
		// With no argument, Start is the Cardboard phone case this test is named for.
		Start();
		Assert.True(Until(() => Logged("SceneManager2D StartScene")));
		Do("wait 1.5");
		// Four tiles on Android, against three on GearVR below, where one video is left out.
		Assert.Equal(4, Object.FindObjectsOfType<TileManager>().Length);
		Assert.True(On("Canvas/Disclaimer/Box"));
		Assert.Null(ExampleApp.Find("IntroCanvas"));   // the splash faded out and went

		string[] prompts = { "PermissionPrompt", "PermissionPromptDenied", "PermissionPromptBlocked" };
		// Each permission state gets a fresh start and shows its own prompt and neither of the
		// others, and the 2D menu scene is not loaded while a prompt is up.
		foreach((string state, string prompt) in new[] { ("unasked", prompts[0]), ("denied", prompts[1]), ("blocked", prompts[2]) })
		{
			Start();
			Do("permission " + state, "wait 3");
			Assert.Equal(new[] { prompt }, prompts.Where(p => On("PermissionCanvas/" + p)));
			Assert.Null(Object.FindObjectOfType<SceneManager2D>());
		}
		// The last pass leaves the blocked prompt up. Its Settings button opens the app settings
		// once, and the app asks to quit only when focus comes back, not when it is lost.
		Do("click PermissionCanvas/PermissionPromptBlocked/Settings", "focus false");
		Assert.Equal(1, AndroidJavaClass.AppSettingsShown);
		Assert.False(Application.QuitRequested);
		Do("focus true");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void J02_StartOnGearVR()
	{
		Returning();
		Start("GearVR");
		// On the mobile network the no-connection popup appears, yet the three files are still
		// listed, and the 3D menu waits for the popup's OK.
		Do("network mobile");
		Assert.True(Until(() => On("Canvas/NoConnectionPopup/Box")));
		Assert.Equal(3, M.Files.Length);
		Do("wait 2");
		Assert.Null(Object.FindObjectOfType<SceneManager3D>());

		Do("click Canvas/NoConnectionPopup/Box/OK");
		Assert.True(Until(() => Logged("SceneTransition FadeToMenu3DFinish")));
		Assert.True(On("Menu/Loading3D"));
		// The loading panel shows first; then up to 10 s for the main menu to appear and the cover
		// canvas to go.
		Assert.True(Until(() => On("Menu/Main") && !On("CoverCanvas(Clone)"), 10));
		Assert.Equal(3, Object.FindObjectsOfType<Tile3DManager>().Length);
	}

	[Fact]
	public void J03_StartOnADesktopHeadset()
	{
		Start("Vive");
		// With no headset the app stays on the error text and does not reach the preload scene.
		Do("headset none", "wait 1");
		Assert.Equal("VR Device Not Detected", Text("Canvas/Text"));
		Assert.Null(Object.FindObjectOfType<PreloadSceneManager>());

		Menu3D("Vive");
		Assert.True(Logged("SteamVRDetect Start - Mode: Vive"));
		Assert.True(On("Cameras/[CameraRig]"));
		// The Vive rig has no gaze reticle, while the Rift rig below gazes through its special
		// input module.
		Assert.False(On("Cameras/[CameraRig]/Head/Main Camera/ReticleHolder"));

		Menu3D("Rift");   // the Oculus rig, gazing
		Assert.True(Go("Cameras/OVRCameraRig/EventSystem").GetComponent<GazeInputModuleSpecial>().isActiveAndEnabled);
	}

	[Fact]
	public void J04_LoadTheContentCatalogue()
	{
		string url;
		// The server is disposed when the block ends, so the later starts with the same url find
		// nobody answering.
		using(LoopbackServer server = new LoopbackServer())
		{
			Start("GearVR", url = server.Url);
			Assert.True(Until(() => Logged("LoadContent ready")));
			Assert.Contains("catalogue.xml", server.Requests);
		}
		Assert.Equal(new[] { "v1", "v2", "v5" }, M.Files.Select(f => f.id));   // v3 deleted, v4 not on GearVR
		Assert.Equal(new[] { 0, 1, 2 }, M.Files.Select(f => f.idx));
		// Element counts of About, Credits, Legals and the 2D and 3D disclaimers.
		Assert.Equal(new[] { 3, 2, 1, 1, 1 }, new[] { M.About, M.Credits, M.Legals, M.Disclaimer, M.Disclaimer3D }.Select(l => l.Count));
		Assert.Equal("Visit our site", M.About[1].Text);

		Start("GearVR", url);   // the server is gone: the saved copy
		// The first load's ready line is still in the log, so the second load is the count
		// reaching 2.
		Assert.True(Until(() => Count("LoadContent ready") == 2));
		Assert.True(Logged("LoadContent using the saved catalogue"));
		Assert.Equal(new[] { "v1", "v2", "v5" }, M.Files.Select(f => f.id));

		// Deleting Data removes the saved catalogue, so with no server the 2D menu opens with no
		// tiles and its connection popup open.
		Directory.Delete(Data, true);   // a new data folder, the server still gone: nothing at all
		Start("Android", url);
		Assert.True(Until(() => Logged("SceneManager2D StartScene")));
		Do("wait 1.5");
		Assert.Empty(Object.FindObjectsOfType<TileManager>());
		Assert.True(Opened("Canvas/ConnectionPopup") && On("Canvas/ConnectionPopup/Box"));
	}

	[Fact]
	public void J25_ClearSavedPreferences()
	{
		Start();
		Do("permission denied");
		M.HasDisclaimerBeenAgreed = true;
		ClearPlayerPrefs clear = Go("Scripts").GetComponent<ClearPlayerPrefs>();
		// Within one short wait the component deletes every pref and turns its own switch off. A
		// flag set again after that survives, and the log line appears exactly once.
		clear.ClearAllPrefs = true;
		Do("wait 0.1");
		Assert.False(M.HasDisclaimerBeenAgreed);
		Assert.False(clear.ClearAllPrefs);
		M.HasDisclaimerBeenAgreed = true;
		Do("wait 0.1");
		Assert.True(M.HasDisclaimerBeenAgreed);
		Assert.Equal(1, Log.Split('\n').Count(l => l.Contains("All Player Prefs deleted")));
	}
}
