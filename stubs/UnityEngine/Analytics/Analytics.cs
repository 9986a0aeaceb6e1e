// Stand-in for the Unity engine (UnityEngine.Analytics): Analytics, recording and logging each custom event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>Every event sent, in order, with a copy of its data (null when none was given).</summary>
		public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

		static Analytics() { EngineHost.OnReset += Events.Clear; }

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
			string data = eventData == null ? "" : " {" + string.Join(", ", eventData.Select(e => e.Key + ": " + e.Value)) + "}";
			Debug.Log("Analytics CustomEvent " + customEventName + data);
			return AnalyticsResult.Ok;
		}
	}
}
