/*
 * Sends app analytics to Unity Analytics and, when the Facebook SDK is initialized, to Facebook
 * app events, through static methods called from elsewhere. Scene timing lives in shared static
 * state: LogSceneEnter records the scene name and start time, and LogSceneExit reports elapsed
 * time, frame rate and, optionally, an exit-time band for that scene. The pause, resume and quit
 * hooks reuse that state, so they only act once a scene has been entered. The other methods post
 * one-off events built from device details or a caller-given name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Facebook.Unity;

public class CustomUnityAnalytics : MonoBehaviour
{
	/// <summary>
	/// When LogSceneEnter sets this, LogSceneExit also reports which ten-unit band of PlayHeadTime
	/// the viewer left in.
	/// </summary>
	public static bool LogExitBlock;
	/// <summary>
	/// Read only by LogSceneExit, to pick the exit band.
	/// </summary>
	public static float PlayHeadTime;
    /// <summary>
    /// Empty until the first LogSceneEnter; the pause, resume and quit hooks test it so nothing is
    /// timed before a scene starts.
    /// </summary>
    private static string CurrentScene = string.Empty;
	/// <summary>
	/// Time.time when the current scene was entered or last resumed; LogSceneExit subtracts it to
	/// get viewing time.
	/// </summary>
	private static float StartTime;

	/// <summary>
	/// Sends the platform, device model and device OS as three separate events, each keyed by its
	/// own event name.
	/// </summary>
	public static void LogStartup()
	{
		const string eventName = "Platform";
 		var eventData = new Dictionary<string,object>();
		eventData.Add(eventName, MainController.Platform.ToString());
		Analytics.CustomEvent(eventName, eventData);

		const string eventName2 = "Device Model";
 		var eventData2 = new Dictionary<string,object>();
		eventData2.Add(eventName2, MainController.DeviceModel);
		Analytics.CustomEvent(eventName2, eventData2);

		const string eventName3 = "Device OS";
 		var eventData3 = new Dictionary<string,object>();
		eventData3.Add(eventName3, MainController.DeviceOS);
		Analytics.CustomEvent(eventName3, eventData3);

		Debug.Log("CustomUnityAnalytics LogStartup Platform: " + MainController.Platform.ToString());
		Debug.Log("CustomUnityAnalytics LogStartup Device OS: " + MainController.DeviceOS);
		Debug.Log("CustomUnityAnalytics LogStartup Device Model: " + MainController.DeviceModel);
	}

	/// <summary>
	/// Reports the scene as exited so the time spent before the pause is logged; LogResume then
	/// restarts the clock.
	/// </summary>
	public static void LogPause()
	{
		if (CurrentScene != string.Empty)
			LogSceneExit();
	}

	public static void LogResume()
	{
		// Restarts timing without re-entering the scene, so a later exit counts only the time
		// since resume.
		if (CurrentScene != string.Empty)
			StartTime = Time.time;
	}

	public static void LogQuit()
	{
		if (CurrentScene != string.Empty)
			LogSceneExit();
	}

    /// <summary>
    /// Any scene already open is closed first, so its view time is reported before the new scene's
    /// clock starts.
    /// </summary>
    public static void LogSceneEnter(string SceneName, bool logExitBlock = false)
    {
        Debug.Log("CustomUnityAnalytics LogSceneEnter " + SceneName);

        if (CurrentScene != string.Empty)
            LogSceneExit();
        StartTime = Time.time;
		CurrentScene = SceneName;
		LogExitBlock = logExitBlock;
    }

	public static void LogSceneExit()
	{
		Debug.Log("CustomUnityAnalytics LogSceneExit");

		// Seconds since StartTime; for example, entering at 12.0 and exiting at 42.5 gives 30.5.
		float time = Time.time - StartTime;

		const string eventName = "View ";
		var eventData = new Dictionary<string,object>();
		eventData.Add("Time", time);
		Analytics.CustomEvent(eventName + CurrentScene, eventData);

		const string eventName2 = "FrameRate ";
		var eventData2 = new Dictionary<string,object>();
		eventData2.Add("Framerate", MainController.FrameRate);
		Analytics.CustomEvent(eventName2 + CurrentScene, eventData2);

		// Each Facebook call is guarded by FB.IsInitialized, so events are skipped rather than
		// attempted before the SDK is ready.
		if(FB.IsInitialized) FB.LogAppEvent("View " + CurrentScene, null, new Dictionary<string, object>() { { "Time", time } });
		if(FB.IsInitialized) FB.LogAppEvent("FrameRate " + CurrentScene, null, new Dictionary<string, object>() { { "Framerate", MainController.FrameRate } });

		Debug.Log("CustomUnityAnalytics LogSceneExit Framerate:FrameRate " + CurrentScene + ":" + MainController.FrameRate);

		if(LogExitBlock)
		{
			// Buckets the playhead into tens: PlayHeadTime 37.5 gives cat 3 and the label
			// "003-004", with the "000" format zero-padding to three digits.
			var cat = Mathf.Floor(PlayHeadTime / 10);
			string catMin = cat.ToString("000");
			string catMax = (cat+1).ToString("000");
			string category = catMin + "-" + catMax;

			const string eventName3 = "Exit ";
			eventData2 = new Dictionary<string,object>();
			eventData2.Add("Exit Time", category);
			Analytics.CustomEvent(eventName3 + CurrentScene, eventData2);
		}

		try
		{
			// Only this Facebook call is wrapped, so an exception here is logged instead of
			// escaping the exit hook.
			if(FB.IsInitialized) FB.LogAppEvent("Viewed Content", null, new Dictionary<string, object>() { { "Viewed ", CurrentScene }, { "Time", time }});
		}
			catch (System.Exception e)
		{
			Debug.LogError("CustomUnityAnalytics LogSceneExit LogAppEvent Exception " + e);
		}
	}

	public static void LogVideoError()
	{
		const string eventName = "VideoError";
 		var eventData = new Dictionary<string,object>();
		eventData.Add("Device Model", MainController.DeviceModel);
		eventData.Add("Device OS", MainController.DeviceOS);
		eventData.Add("Video", CurrentScene);
		Analytics.CustomEvent(eventName, eventData);
		Debug.Log("CustomUnityAnalytics LogVideoError VideoError: " + MainController.DeviceModel + ":" + CurrentScene);
		if(FB.IsInitialized) FB.LogAppEvent("VideoError", null, new Dictionary<string, object>() { { "Device Model", MainController.DeviceModel}, { "Device OS", MainController.DeviceOS}, { "Video", CurrentScene} });
	}

	public static void LogExpansion()
	{
		const string eventName = "Download Expansion";
 		var eventData = new Dictionary<string,object>();
		eventData.Add("Download Expansion", MainController.DeviceModel);
		Analytics.CustomEvent(eventName, eventData);
		if(FB.IsInitialized) FB.LogAppEvent("Download Expansion", null, new Dictionary<string, object>() { { "Download Expansion", MainController.DeviceModel } });
	}

	/// <summary>
	/// Uses the same event name as the parameterless overload, but reports a level number instead
	/// of the current scene.
	/// </summary>
	public static void LogVideoError(int level)
	{
		const string eventName = "VideoError";
 		var eventData = new Dictionary<string,object>();
		eventData.Add("Device Model", MainController.DeviceModel);
		eventData.Add("Device OS", MainController.DeviceOS);
		eventData.Add("VideoLevel", level);
		Analytics.CustomEvent(eventName, eventData);
		Debug.Log("CustomUnityAnalytics LogVideoError VideoError: " + MainController.DeviceModel + ":" + MainController.DeviceOS + ":" + level + ":" + CurrentScene);
	}

	public static void LogVideoOk(int level)
	{
		const string eventName = "VideoOk";
 		var eventData = new Dictionary<string,object>();
		eventData.Add("Device Model", MainController.DeviceModel);
		eventData.Add("Device OS", MainController.DeviceOS);
		eventData.Add("VideoLevel", level);
		Analytics.CustomEvent(eventName, eventData);
		if(FB.IsInitialized) FB.LogAppEvent("VideoOk", null, new Dictionary<string, object>() { { "Device Model", MainController.DeviceModel}, { "Device OS", MainController.DeviceOS}, { "VideoLevel", level} });
	}

	public static void LogShare(string name)
	{
		// These name-based events put the name into the event name itself and send no parameters.
		Analytics.CustomEvent("Share " + name, null);
		if(FB.IsInitialized) FB.LogAppEvent("Share " + name);
	}

	public static void LogLink(string name)
	{
		Analytics.CustomEvent("Link " + name, null);
		if(FB.IsInitialized) FB.LogAppEvent("Link " + name);
	}

	public static void LogStartDownload(string name)
	{
		Analytics.CustomEvent("DownloadStart " + name, null);
		if(FB.IsInitialized) FB.LogAppEvent("DownloadStart " + name);
	}

	public static void LogCancelDownload(string name)
	{
		Analytics.CustomEvent("DownloadCancel " + name, null);
		if(FB.IsInitialized) FB.LogAppEvent("DownloadCancel " + name);
	}

	public static void LogRemoveFile(string name)
	{
		Analytics.CustomEvent("Remove " + name, null);
		if(FB.IsInitialized) FB.LogAppEvent("Remove " + name);
	}
}
