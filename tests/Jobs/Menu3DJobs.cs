/*
 * Drives the headset menu on GearVR-style starts: the loading intro, disclaimer, paging, the
 * details view with its background sphere, the chained debug popups, gaze clicks and the
 * frame-rate overlay. Most tests reach the open main page through Menu3D, which marks the
 * disclaimer agreed and names the tiles T0.. by index. J13 serves a catalogue padded with copies
 * to force a second page. The anchor test swaps in its own Menu3D scene builder before the menu
 * loads.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = MainController;

// The 3D menu: its start and pages, details, popups, gaze input, frame-rate overlays.
public class Menu3DJobs : Jobs
{
	/// <summary>
	/// Path prefix of the details panel inside Main.
	/// </summary>
	const string Details = "Menu/Main/Details/";

	[Fact]
	public void J13_Open3DMenu()
	{
		using(LoopbackServer server = new LoopbackServer())
		{
			// six more copies of the first video: nine files on GearVR
			string xml = File.ReadAllText(Path.Combine(Content, "catalogue.xml"));
			// start is the first video element's index, and end lies just past its closing tag (8
			// is the length of "</video>").
			int start = xml.IndexOf("<video>"), end = xml.IndexOf("</video>") + 8;
			// Six copies get ids c0..c5 and are inserted before the original element.
			string copies = string.Concat(Enumerable.Range(0, 6).Select(i => xml.Substring(start, end - start).Replace("<id>v1<", "<id>c" + i + "<")));
			server.Files["catalogue.xml"] = Encoding.UTF8.GetBytes(xml.Insert(start, copies));
			Start("GearVR", server.Url);
			Assert.True(Until(() => On("Menu/Loading3D"), 20));
			// The loading screen shows without requiring the intro.
			Assert.False(M.IsLoadingIntroRequired);
			Assert.True(Until(() => On("Menu/Disclaimer/Box")));
			Assert.False(Opened("Menu/Loading3D"));
			// The loading progress reads 1, compared to two decimal places.
			Assert.Equal(1f, Go("Menu/Loading3D/Progress").GetComponent<Image>().fillAmount, 2);
			Assert.Equal("Stay seated in the headset and take it off if you feel unwell.", Text("Menu/Disclaimer/Box/Content/Text(Clone)"));
			Assert.False(On("Menu/Main"));
		}
		Do("click Menu/Disclaimer/Box/OK", "wait 1");
		Assert.True(M.HasDisclaimerBeenAgreed);
		Assert.True(On("Menu/Main") && !On("Menu/Disclaimer") && On("Menu/Main/Paging"));
		// Nine tiles split into eight on p0 and one on p1.
		Assert.Equal((8, 1), (Go(Pages + "p0").transform.childCount, Go(Pages + "p1").transform.childCount));
		Assert.True(On(Pages + "p0") && !On(Pages + "p1"));
		foreach((string arrow, string page) in new[] { ("Next", "p1"), ("Next", "p0"), ("Prev", "p1") })
		{
			Do("click Menu/Main/Paging/" + arrow);
			// Next from p1 wraps to p0, and Prev from p0 wraps to p1.
			Assert.Equal(new[] { page }, new[] { "p0", "p1" }.Where(p => On(Pages + p)));
		}

		// Named again because tiles on p1 exist only after paging built them.
		Name3D();
		Assert.Equal(1f, Go(Pages + "p1/T8/Title").GetComponent<Text>().color.a);   // faded in with Main, its page off then
		Do("click " + Pages + "p1/T8", "wait 1.5", "click " + Details + "Play", "wait 5", "key Escape");   // the baked video, and back
		// Escape leaves the player, and the 3D scene starts a second time.
		Assert.True(Until(() => Count("SceneManager3D StartScene") == 2));
		Assert.True(Until(() => On("Menu/Main") && Opened("Menu/Main")));
		// The player was entered once.
		Assert.Equal(1, Count("VideoPlayerSceneMananger Init"));
		Assert.False(On("Menu/Loading3D"));   // the intro plays once a run
	}

	[Fact]
	public void Tiles3D_OnSceneAnchors_TakeTheAnchorsPose()
	{
		// Agreed beforehand, so InMenu3D finds the main page without the disclaimer.
		M.HasDisclaimerBeenAgreed = true;
		Start("GearVR");
		Transform anchors = null;
		// Registered after Start, so this builder replaces the stock 3D menu scene before it
		// loads.
		EngineHost.RegisterScene("Menu3D", () =>
		{
			Menu3DScene.Build();
			Transform menu = GameObject.Find("Menu").transform;
			(menu.position, menu.rotation) = (new Vector3(0, 1, 3), Quaternion.Euler(0, 30, 0));   // the canvas placed in the world
			anchors = Build.Go("Anchors", menu.Find("Main/Tiles")).transform;
			// Eight anchors sit one unit apart along the menu's local x.
			for(int i = 0; i < 8; i++) Build.Go("A" + i, anchors).transform.localPosition = new Vector3(i, 0, 0);
			// The scene's even-count anchor list is replaced with these eight.
			GameObject.Find("Scripts").GetComponent<TileListManager3D>().TileAnchorsEven = Enumerable.Range(0, 8).Select(i => anchors.GetChild(i).gameObject).ToArray();
		});
		InMenu3D();
		for(int i = 0; i < 3; i++)
		{
			Transform tile = Go(Pages + "p0/T" + i).transform;
			// Each tile takes its anchor's world position and rotation, including the menu's 30°
			// turn.
			Assert.True(tile.position == anchors.GetChild(i).position && tile.rotation == anchors.GetChild(i).rotation);
		}
	}

	[Fact]
	public void J14_Details3D()
	{
		Menu3D();
		Do("click " + Pages + "p0/T0", "wait 0.5");
		Assert.True(On("Menu/UICover") && On("SphereMonoIn"));
		// During the transition UICover and the incoming sphere are on, and Main has faded to
		// alpha 0.
		Assert.Equal(0f, Go("Menu/Main/Paging/Next").GetComponent<Image>().color.a);   // Main fades out meanwhile
		Do("wait 1");
		Assert.Equal(1f, Go(Details + "Title").GetComponent<Text>().color.a);
		Assert.Equal(("Harbour at Dawn", "450 MB", "2:05 min"), (Text(Details + "Title"), Text(Details + "Size"), Text(Details + "Duration")));
		Assert.True(On(Details + "Download") && !On("Menu/Main/Tiles") && !On("Menu/UICover") && !On("SphereMonoIn"));
		MaterialManager sphere = Go("SphereMono").GetComponent<MaterialManager>();
		Assert.Equal("still-360.png", sphere.Texture.name);
		// The details still is the sphere's texture and the main texture of its first material.
		Assert.Same(sphere.Texture, Go("SphereMono").GetComponent<MeshRenderer>().materials[0].mainTexture);

		foreach(string step in new[] { "Next:Summit Walk", "Next:Welcome Tour", "Next:Harbour at Dawn", "Prev:Welcome Tour" })
		{
			Do("click " + Details + step.Split(':')[0], "wait 1.5");
			// Each step reads "button:expected title". Next from the last tile wraps to the first.
			Assert.Equal(step.Split(':')[1], Text(Details + "Title"));
		}

		Do("click " + Details + "Back", "wait 1.5");
		Assert.True(On("Menu/Main/Tiles") && !On("Menu/Main/Details"));
		Assert.Equal(1f, Go("Menu/Main/Paging/Next").GetComponent<Image>().color.a);
		// Going back restores the sphere's background texture.
		Assert.Equal("Background", sphere.Texture.name);
		Assert.False(On(Pages + "p0/T0/Status/New"));   // seen now
		Assert.True(On(Pages + "p0/T1/Status/Coming"));

		Do("click " + Pages + "p0/T2", "wait 1.5");   // the baked video, after the Harbour details
		Assert.True(On(Details + "Play") && !On(Details + "Download") && !On(Details + "Remove"));
	}

	[Fact]
	public void J15_Popups3D()
	{
		// With DebugPopups, each popup's button opens the next popup in the chain.
		M.DebugPopups = true;
		Start("GearVR");
		Assert.True(Until(() => On("Menu/Disclaimer/Box"), 20));
		Do("click Menu/Disclaimer/Box/OK", "wait 1");
		Assert.True(M.DisableDownloadOverCell);
		string[] popups = { "WifiPopup", "CarrierDownloadDisabledPopup", "StoragePopup", "CancelPopup", "RemovePopup", "ConnectionPopup", "NoConnectionPopup" };
		string[] chain = { "CarrierDownloadDisabledPopup/Box/OK", "StoragePopup/Box/Confirm", "CancelPopup/Box/Cancel", "RemovePopup/Box/Confirm",
			"ConnectionPopup/Box/OK" };
		foreach(string button in chain)
		{
			string open = button.Split('/')[0];
			Assert.Equal(new[] { open }, popups.Where(p => On("Menu/" + p)));
			// Exactly one popup is active, with its Box and the shared PopupCover opened.
			Assert.True(Opened("Menu/" + open) && Opened("Menu/" + open + "/Box") && Opened("Menu/PopupCover"));
			Do("click Menu/" + button, "wait 1");
		}
		Assert.Equal(new[] { "StoragePopup", "NoConnectionPopup" }, popups.Where(p => On("Menu/" + p)));   // the no-connection popup opens the next at once
		M.DebugPopups = false;
		// DebugPopups is cleared first so that closing these two opens nothing new.
		Do("click Menu/StoragePopup/Box/Cancel", "click Menu/NoConnectionPopup/Box/OK", "wait 1");
		Assert.DoesNotContain(popups, p => On("Menu/" + p) || Opened("Menu/" + p + "/Box"));
		// The cover closes once no popup remains.
		Assert.False(Opened("Menu/PopupCover"));
	}

	[Fact]
	public void J19_GazeInput()
	{
		Menu3D();
		string reticle = "Cameras/OVRCameraRig/Head/Main Camera/ReticleHolder/";
		Do("gaze " + Pages + "p0/T0", "wait 1");
		Assert.True(On(reticle + "GazeFG") && !On(reticle + "DefaultOuter"));
		// One second into the gaze the reticle is half full, compared to one decimal place. The
		// click therefore comes at about two seconds.
		Assert.Equal(0.5f, Go(reticle + "GazeFG").GetComponent<Image>().fillAmount, 1);
		Assert.False(On("Menu/Main/Details"));
		// At 2.1 seconds the gaze has clicked T0.
		Do("wait 1.1");
		Assert.True(Logged("GazeInputModuleSpecial Click T0"));
		Assert.True(On(reticle + "DefaultOuter"));   // clicked: the reticle empties while the gaze stays
		Do("wait 1.5", "gaze " + Details + "Next");
		// A gazed button's text turns gray, and it turns white again when the gaze leaves.
		Assert.Equal(Color.gray, Go(Details + "Next/Text").GetComponent<Text>().color);
		Do("gaze none");
		Assert.Equal(Color.white, Go(Details + "Next/Text").GetComponent<Text>().color);
		// Hovering alone did not page the details.
		Assert.Equal("Harbour at Dawn", Text(Details + "Title"));

		Do("gaze " + Details + "Back");
		Do("tap");   // clicks at once
		Do("wait 1.5");
		Assert.True(On("Menu/Main/Tiles") && !On("Menu/Main/Details"));
	}

	[Fact]
	public void J24_FrameRateOverlays()
	{
		Menu3D();
		Do("wait 1");
		// The rate reads 30 at this frame step, compared to two decimal places.
		Assert.Equal(30f, float.Parse(Text("Menu/FPS/Rate")), 2);
		Assert.Equal(new[] { "30", "60", "58", "50" }, new[] { "Value", "Max", "High", "Med" }.Select(t => Text("Menu/FPS/" + t)));
		// The extra text lists CPU and GPU levels, then render and time-warp times.
		Assert.Contains("\nCPU: 2\nGPU: 2", Text("Menu/FPS/Extra"));
		Assert.Contains("\nRender: 0.0ms\nTimeWarp: 0.0ms", Text("Menu/FPS/Extra"));
		Texture2D graph = (Texture2D)Go("Menu/FPS/Graph").GetComponent<RawImage>().texture;
		Assert.Equal(("FF-00-00-FF", "00-00-00-00"), (Pixel(graph, 198, 49), Pixel(graph, 198, 51)));   // 30 of 60: half a column, red
		// One second at 1/60 steps gives 60 frames per second.
		EngineHost.Run(1, 1f / 60);
		// At 60 the graph column fills from row 0 to row 99 in green.
		Assert.Equal(("00-FF-00-FF", "00-FF-00-FF"), (Pixel(graph, 198, 0), Pixel(graph, 198, 99)));   // 60: full and green
	}
}
