// Stand-in for the Unity engine (UnityEngine): SceneManagement — scenes the host registers, loaded at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string sceneName;
		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// Takes effect at the end of the frame; an unregistered name is an error and changes nothing.
		public static void LoadScene(string sceneName)
		{
			if(!EngineHost.scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			EngineHost.pendingScenes.Add(sceneName);
		}

		public static Scene GetActiveScene() { return new Scene { sceneName = EngineHost.activeScene }; }

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
		{
			if(sceneLoaded != null) sceneLoaded(scene, mode);
		}

		internal static void Reset() { sceneLoaded = null; }
	}
}
