/*
 * Drives the example app by commands and then checks its log, its scene objects and the analytics
 * events it records. J18 plays the baked stereo video through its popups, its pause menu and its
 * automatic return to the menu, and then plays a damaged mono copy until it reports an error. J21
 * follows the analytics events of one 3D session, from the device events to views, exits and focus
 * changes, and compares them with the events sent to Facebook. Both tests read A.Events as it
 * builds up over the test, so their counts and positions depend on the order of the steps. Play is
 * the step they share: it opens a 2D tile and waits for the player scene.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using A = UnityEngine.Analytics.Analytics;
using M = MainController;
using S = MediaPlayerCtrl.MEDIAPLAYER_STATE;

// The video player, and the analytics of a session.
public class PlayerJobs : Jobs
{
	// From the 2D menu: the tile's Play, then the phone turned to landscape; until the player has the video
	void Play(int tile)
	{
		// Taken before the clicks, so the wait below is met only by a player start that comes
		// after them and not by an earlier start already in the log.
		int n = Count("VideoPlayerSceneMananger StartInit");
		Name2D();
		// The Play button sits inside the tile's details, so the tile is clicked first and given a
		// second before Play is pressed, then the phone is turned.
		Do("click " + Tiles2D + "Tile" + tile + "/TileButton", "wait 1", "click " + Tiles2D + "Tile" + tile + "/Details/DetailsMask/MoreDetails/Play", "orientation LandscapeLeft");
		Assert.True(Until(() => Count("VideoPlayerSceneMananger StartInit") > n));
		Do("wait 0.5");
	}

	[Fact]
	public void J18_PlayAVideo()
	{
		// Harbour is on disk, but as a file the player cannot show: 65 s with no picture track
		byte[] bad = File.ReadAllBytes(Path.Combine(Content, "v1.mp4"));
		// The bytes are changed in memory and written to Data, so the v1.mp4 in Content stays as
		// it was for other tests.
		bad[0x3a] = 0xff;
		Encoding.ASCII.GetBytes("soun").CopyTo(bad, 0x128);
		// Written before Returning and Menu2D, so the menu starts with this copy already in the
		// data folder.
		File.WriteAllBytes(Path.Combine(Data, "v1.mp4"), bad);
		Returning();
		Menu2D();

		Play(3);   // the baked one
		// The log line names the baked file under StreamingAssets with its length and its size.
		Assert.True(Logged("StreamingAssets/v5.mp4 3000ms 64x64"));
		Assert.True(On("Spheres/SphereLFlipped") && On("Spheres/SphereRFlipped") && !On("Spheres/Sphere"));   // stereo
		Assert.True(On("Canvas2D/NavPopup/Box"));
		Do("click Canvas2D/NavPopup/Box/OK", "wait 0.5");
		// Pressing OK on the navigation popup sets the flag that the 2D video-controls popup has
		// been shown.
		Assert.True(M.HasVideoControls2DPopupShown);
		Assert.True(On("Canvas2D/Loading"));
		MediaPlayerCtrl player = Object.FindObjectOfType<MediaPlayerCtrl>();
		// While the loading canvas shows, the player waits paused; it plays only after
		// StartVideoAndUI is logged.
		Assert.Equal(S.PAUSED, player.GetCurrentState());
		Assert.True(Until(() => Logged("StartVideoAndUI")));
		Do("wait 1");
		AudioSource ambience = Go("AudioGroup v5/Ambience").GetComponent<AudioSource>();
		Assert.Equal((S.PLAYING, true), (player.GetCurrentState(), ambience.isPlaying));
		// The seek position is in milliseconds, so it is divided by 1000 and compared with the
		// ambience time in seconds to one decimal place, e.g. 2340 ms against 2.34 s.
		Assert.Equal(player.GetSeekPosition() / 1000f, ambience.time, 1);

		Do("click Canvas2D/PauseMenu2DDrag", "wait 0.5");
		// Pausing stops the ambience along with the picture.
		Assert.Equal((S.PAUSED, false), (player.GetCurrentState(), ambience.isPlaying));
		Assert.True(On("Canvas2D/PauseMenu2D/Box/Continue"));
		Do("click Canvas2D/PauseMenu2D/Box/Continue", "wait 0.5");
		Assert.Equal(S.PLAYING, player.GetCurrentState());
		Assert.False(On("Canvas2D/PauseMenu2D/Box/Continue"));
		// Restart, checked a fifth of a second later: the player is still playing and back between
		// 1 and 300 ms.
		Do("click Canvas2D/PauseMenu2DDrag", "wait 0.5", "click Canvas2D/PauseMenu2D/Box/Restart", "wait 0.2");
		Assert.Equal(S.PLAYING, player.GetCurrentState());
		Assert.InRange(player.GetSeekPosition(), 1, 300);

		int menus = Count("SceneManager2D StartScene");   // at the end, back to the menu by itself
		Assert.True(Until(() => Count("SceneManager2D StartScene") > menus));
		Do("wait 1.5");
		// The menu came back because the video completed, not because of a click.
		Assert.True(Logged("VideoPlayerSceneMananger OnVideoComplete"));

		Play(0);
		// Tile 0 loads the damaged copy from Data, and the log reports it with a 0x0 size.
		Assert.True(Logged("MediaPlayerCtrl Load " + Path.Combine(Data, "v1.mp4") + " 65464ms 0x0"));
		Assert.True(On("Spheres/Sphere"));   // mono
		// At load time there is no VideoError yet; it arrives later while playing, and exactly one
		// names the video by its title.
		Assert.False(Event("VideoError"));
		Assert.True(Until(() => Event("VideoError")));
		Assert.Equal("Harbour", A.Events.Single(e => e.name == "VideoError").data["Video"]);
	}

	[Fact]
	public void J21_Analytics()
	{
		// With no argument, Menu3D runs on GearVR, as the Platform event below shows.
		Menu3D();
		// The first three events describe the device, in this order, and come before any view.
		Assert.Equal(new[] { "Platform", "Device Model", "Device OS" }, A.Events.Take(3).Select(e => e.name));
		Assert.Equal("GearVR", A.Events[0].data["Platform"]);
		Do("click " + Pages + "p0/T2", "wait 1.5");
		// About 5 to 8 s are spent on the menu before the details click, and the framerate is 30
		// to one decimal place.
		Assert.InRange((float)A.Events.Single(e => e.name == "View Menu3D").data["Time"], 5, 8);
		Assert.Equal(30f, (float)A.Events.Single(e => e.name == "FrameRate Menu3D").data["Framerate"], 1);

		Do("click Menu/Main/Details/Play");
		// Waits for the video to start and for the fade to end, so the half second and the tap
		// come after the scene is fully shown.
		Assert.True(Until(() => Logged("StartVideoAndUI") && !SceneTransition.Fading));
		Do("wait 0.5");
		Do("tap");   // the pause menu, then back: left at about 1 s
		Do("wait 1", "click PauseMenuHolder/PauseMenu3D/Box/Back");
		Assert.True(Until(() => Event("Exit Welcome")));
		// Leaving at about one second gives an exit time of the string 000-001.
		Assert.Equal("000-001", A.Events.Single(e => e.name == "Exit Welcome").data["Exit Time"]);
		Assert.True(Event("View Welcome") && Event("FrameRate Welcome"));

		// Back in the 3D menu, losing focus closes the current view and sends another View Menu3D.
		InMenu3D();
		Do("focus false");
		Assert.Equal(2, A.Events.Count(e => e.name == "View Menu3D"));   // the details, the pause
		// Three seconds away, focus back, one more second, then quit closes the third view.
		Do("wait 3", "focus true", "wait 1", "quit");
		Assert.Equal(3, A.Events.Count(e => e.name == "View Menu3D"));
		Assert.InRange((float)A.Events.Last(e => e.name == "View Menu3D").data["Time"], 0.9f, 1.2f);   // the time away is left out
		// Each View event sent to analytics goes to Facebook under the same name and in the same
		// order, and Facebook also gets one Viewed Content event for each.
		string[] fb = Facebook.Unity.FB.Events.Select(e => e.Name).ToArray();
		Assert.Equal(A.Events.Where(e => e.name.StartsWith("View ")).Select(e => e.name), fb.Where(n => n.StartsWith("View ")));
		Assert.Equal(A.Events.Count(e => e.name.StartsWith("View ")), fb.Count(n => n == "Viewed Content"));
	}
}
