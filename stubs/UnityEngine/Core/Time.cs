// Stand-in for the Unity engine (UnityEngine): Time, advanced by EngineHost.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Unlike Unity, a negative scale is kept here.
		/// </summary>
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 1f / 3f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			maximumDeltaTime = 1f / 3f;
		}
	}
}
