/*
 * Fires several transition requests in one frame and checks that only the first takes effect. It
 * then checks that a new request is accepted once the fade ends. Every registered scene builds its
 * own SceneTransition object, so a copy arrives with each load. The second test freezes time and
 * checks that a fade still finishes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// SceneTransition: a request made while a fade runs is dropped, not queued; fades run while time is frozen.
public class TransitionRules : Harness
{
	[Fact]
	public void RequestsWhileFading_AreDropped_AndAcceptedOnceTheFadeEnds()
	{
		MainController.Platform = MainController.Platforms.GearVR;
		foreach(string name in new[] { "Menu2D", "Menu3D", "VideoPlayer" })
			EngineHost.RegisterScene(name, () => Build.SceneTransitionObject());
		Scene("Start", () => Build.SceneTransitionObject());
		Frames(1);

		// This request starts the fade. The three calls after it arrive while Fading is true and
		// are dropped.
		SceneTransition.LoadLevelMenu3DStart(1f, 1f, 0.5f, Color.black);
		SceneTransition.LoadLevelMenu2DStart(1f, 1f, 0.5f, Color.black);
		SceneTransition.LoadLevelVideoPlayer("VideoPlayer", 1f, 1f, 0.5f, Color.black, null, "Reef");
		SceneTransition.SceneFadeIn(1f, 0f, Color.red);
		// The 60 extra frames give any queued request time to show up, so their absence proves
		// nothing was queued.
		Assert.True(Until(() => !SceneTransition.Fading));
		Frames(60);

		Assert.Equal("Menu3D", SceneManager.GetActiveScene().name);
		Assert.DoesNotContain("LogSceneEnter Menu2D", Log);
		Assert.DoesNotContain("LogSceneEnter Reef", Log);
		// still covered in black until LoadLevelMenu3DFinish
		GameObject cover = EngineHost.Roots.First(r => r.name == "CoverCanvas(Clone)");
		Assert.True(cover.activeSelf);
		// The cover is still black and not red, so the red fade-in was dropped as well.
		Assert.Equal(Color.black, cover.transform.FindChild("Cover").GetComponent<Image>().color);

		// Once the fade is over, the same kind of request is accepted at once.
		SceneTransition.LoadLevelMenu2DStart(1f, 1f, 0.5f, Color.black);
		Assert.True(SceneTransition.Fading);
		Assert.True(Until(() => !SceneTransition.Fading));
		Frames(1);
		Assert.Equal("Menu2D", SceneManager.GetActiveScene().name);
		Assert.DoesNotContain("Exception", Log);   // the copy each scene brings goes quietly
	}

	[Fact]
	public void Fades_RunOnRealTime_WhileTimeIsFrozen()
	{
		Scene("Start", () => Build.SceneTransitionObject());
		Frames(1);
		Time.timeScale = 0f;   // the headset is off
		SceneTransition.SceneFadeIn(0.5f, 1f, Color.black);
		// With timeScale at zero, scaled time does not advance, so the fade ending within this run
		// shows it counts real time.
		Run(2);
		Assert.False(SceneTransition.Fading);
	}
}
