/*
 * Drives the example app through VR transitions with input commands, then checks the scenes,
 * screen orientation, audio, time scale and fade cover that result. Each test seeds the stored
 * state of a returning user and starts the app through the Jobs helpers. CardboardMenu3D reaches
 * the 3D menu from the 2D one by turning the phone to landscape. Counts of "SceneManager2D
 * StartScene" log lines are taken before acting, so a later rise proves a new 2D start rather than
 * an earlier one.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using M = MainController;

// Between the menus and the player in a headset: leaving VR, the headset taken off, the screen fades.
public class VrJobs : Jobs
{
	// Android in 3D display mode, switched to the 3D menu by turning the phone (the explanation seen before)
	void CardboardMenu3D()
	{
		Returning(M.VRDisplayModes.Display3D);
		M.HasSwitchToVRPopupShown = true;
		Menu2D();
		Do("orientation LandscapeLeft");
		InMenu3D();
	}

	[Fact]
	public void J16_LeaveVRForThe2DMenu()
	{
		CardboardMenu3D();
		// The still image is cached under the data folder path plus its file name; it must be
		// cached in the 3D menu and dropped as soon as the phone turns to portrait.
		string still = Data + "/still-360.png";
		Assert.True(MemoryManager.CheckTexture2DCacheForKey(still));
		// With n taken here, turning to portrait brings the count to n + 1, so leaving the player
		// later must bring it above n + 1.
		int n = Count("SceneManager2D StartScene");
		Do("orientation Portrait");
		Assert.False(MemoryManager.CheckTexture2DCacheForKey(still));
		Assert.True(Until(() => Count("SceneManager2D StartScene") > n));
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.False(On("CardboardMain(Clone)"));
		Assert.True(On("Camera2D"));

		Do("wait 1", "orientation LandscapeLeft");   // in again, play the baked video, and leave with the viewer's button
		InMenu3D();
		Do("click " + Pages + "p0/T3", "wait 1.5", "click Menu/Main/Details/Play");
		Assert.True(Until(() => Logged("VideoPlayerSceneMananger StartVideoAndUI")));
		Assert.True(Until(() => !SceneTransition.Fading));
		Do("back");
		Assert.True(Until(() => Count("SceneManager2D StartScene") > n + 1));
		Assert.Null(Object.FindObjectOfType<VideoPlayerSceneMananger>());
	}

	[Fact]
	public void J17_HeadsetOffAndOn()
	{
		Menu3D();
		AudioSource music = Go("MenuMusic").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Do("headset off", "wait 1");
		Assert.False(music.isPlaying);
		Assert.Equal(0f, Time.timeScale);
		Do("headset on", "wait 1");
		Assert.True(music.isPlaying);
		Assert.Equal(1f, Time.timeScale);

		Do("click " + Pages + "p0/T2", "wait 1.5", "click Menu/Main/Details/Play");
		Assert.True(Until(() => Logged("VideoPlayerSceneMananger StartVideoAndUI")));
		MediaPlayerCtrl player = Object.FindObjectOfType<MediaPlayerCtrl>();
		AudioSource ambience = Go("AudioGroup v5/Ambience").GetComponent<AudioSource>();
		Do("wait 0.5");
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
		Do("headset off", "wait 0.1");
		// The position is read 0.1 s after the headset comes off; if it is unchanged a second
		// later, the video is paused. Once the headset is back on, the position must move past it.
		int at = player.GetSeekPosition();
		Do("wait 1");
		Assert.Equal((MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, at, 0f, false), (player.GetCurrentState(), player.GetSeekPosition(), Time.timeScale, ambience.isPlaying));
		Do("headset on", "wait 0.5");
		Assert.Equal((MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, 1f, true), (player.GetCurrentState(), Time.timeScale, ambience.isPlaying));
		Assert.True(player.GetSeekPosition() > at);
	}

	[Fact]
	public void J20_ScreenFadesAndSceneChanges()
	{
		Returning(M.VRDisplayModes.Display3D);
		M.HasSwitchToVRPopupShown = true;
		Menu2D();
		// Right Control arrives while the landscape fade is still running; FadeToMenu3DStart being
		// logged once shows the second request was dropped.
		Do("orientation LandscapeLeft", "wait 0.2", "key RightControl", "wait 0.2");   // a second request while the screen fades: dropped
		Assert.True(On("CoverCanvas(Clone)/Cover") && On("CoverCube(Clone)"));
		Assert.Equal(1, Count("SceneTransition FadeToMenu3DStart"));
		InMenu3D();
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(On("CoverCanvas(Clone)") || On("CoverCube(Clone)"));
		Assert.True(On("Menu/Main/Tiles/Pages"));

		// Moving the head away from the origin before Escape lets the check below show that the
		// cover cube is placed at the head.
		Go("CardboardMain(Clone)/Head").transform.position = new Vector3(1, 2, 3);
		Do("key Escape", "wait 0.2");
		Assert.False(Go("Menu/Main/Tiles/Pages").activeSelf);   // the menu's zone is off while the screen fades
		Assert.Equal(new Vector3(1, 2, 3), Go("CoverCube(Clone)").transform.position);   // the cube stays around the viewer's head
		Assert.True(Go("CoverCanvas(Clone)/Cover").GetComponent<UnityEngine.UI.Image>().color.a > 0);
		// Two starts means the one from Menu2D plus the one after Escape.
		Assert.True(Until(() => Logged("SceneManager2D StartScene") && Count("SceneManager2D StartScene") == 2));
		Do("wait 1");
		Assert.False(On("CoverCanvas(Clone)"));
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
	}
}
