/*
 * One test drives the start scene through scripted commands for a denied and then granted
 * permission, and checks that the prompt hides and Menu2D becomes active. The other logs scene
 * entries and a quit, then compares only the analytics events sent after a mark.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

// The permission gate of the Android start scene, and the analytics' exit band.
public class StartRules : Harness
{
	[Fact]
	public void GrantedOnRetry_HidesThePrompt_AndGoesOnToTheMenu()
	{
		Start();
		foreach(string line in new[] { "permission denied", "wait 0.1", "permission granted", "click PermissionCanvas/PermissionPromptDenied/Retry" })
			ExampleApp.Command(line);
		Assert.False(ExampleApp.Find("PermissionCanvas/PermissionPromptDenied").activeSelf);

		Run(3f);
		Assert.Equal("Menu2D", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ExitBand_SentOnlyOnLeavingAVideo_InTenSecondBands()
	{
		CustomUnityAnalytics.LogSceneEnter("Reef", true);
		// The mark is taken after entering Reef, so only the events from leaving it onward are
		// compared.
		int from = Analytics.Events.Count;
		// 37.5 seconds falls in the band from 30 to 40 seconds, which is sent as 003-004.
		CustomUnityAnalytics.PlayHeadTime = 37.5f;
		CustomUnityAnalytics.LogSceneEnter("Menu2D");
		// No Exit Menu2D follows this quit, because Menu2D was entered without the second argument
		// that Reef had.
		CustomUnityAnalytics.PlayHeadTime = 52f;
		CustomUnityAnalytics.LogQuit();

		var sent = Analytics.Events.Skip(from).ToList();
		Assert.Equal(new[] { "View Reef", "FrameRate Reef", "Exit Reef", "View Menu2D", "FrameRate Menu2D" }, sent.Select(e => e.name));
		Assert.Equal("003-004", sent[2].data["Exit Time"]);
	}
}
