using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

// The permission gate of the Android start scene, and the analytics' exit band.
public class StartRules : Harness
{
	[Theory]
	[InlineData("PERMISSION_GRANTED", "")]
	[InlineData("PERMISSION_DENIED", "PermissionPromptDenied")]
	[InlineData("PERMISSION_BLOCKED_OR_NEVER_ASKED", "PermissionPromptBlocked")]
	[InlineData(null, "PermissionPrompt")]
	public void PermissionAnswer_OnAllow_ShowsItsPromptOnly_OrGoesOnToTheMenu(string answer, string prompt)
	{
		AndroidJavaClass.PermissionState = null;
		EngineHost.RegisterScene("Menu2D", () => Build.Go("Menu2D"));
		Scene("PreloadCB", PreloadScenes.PreloadCB);
		Frames(1);
		AndroidJavaClass.PermissionState = answer;
		ExampleApp.Command("click PermissionCanvas/PermissionPrompt/Allow");
		GameObject canvas = ExampleApp.Find("PermissionCanvas");
		string shown = string.Join(",", Enumerable.Range(0, canvas.transform.childCount)
			.Select(i => canvas.transform.GetChild(i).gameObject).Where(p => p.activeSelf).Select(p => p.name));
		Assert.Equal(prompt, shown);

		Run(3f);
		Assert.Equal(prompt == "" ? "Menu2D" : "PreloadCB", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ExitBand_SentOnlyOnLeavingAVideo_InTenSecondBands()
	{
		CustomUnityAnalytics.LogSceneEnter("Reef", true);
		int from = Analytics.Events.Count;
		CustomUnityAnalytics.PlayHeadTime = 37.5f;
		CustomUnityAnalytics.LogSceneEnter("Menu2D");
		CustomUnityAnalytics.PlayHeadTime = 52f;
		CustomUnityAnalytics.LogQuit();

		var sent = Analytics.Events.Skip(from).ToList();
		Assert.Equal(new[] { "View Reef", "FrameRate Reef", "Exit Reef", "View Menu2D", "FrameRate Menu2D" }, sent.Select(e => e.name));
		Assert.Equal("003-004", sent[2].data["Exit Time"]);
	}
}
