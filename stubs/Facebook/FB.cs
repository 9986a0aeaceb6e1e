// Stand-in for the Facebook SDK (Facebook.Unity.FB): Init, and app events kept in Events and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static readonly List<(string Name, float? ValueToSum, Dictionary<string, object> Parameters)> Events =
            new List<(string Name, float? ValueToSum, Dictionary<string, object> Parameters)>();

        static FB()
        {
            EngineHost.OnReset += () => { IsInitialized = false; Events.Clear(); };
        }

        public static void Init()
        {
            // Initialization completes at once here and no callback runs, while the real SDK's
            // Init finishes later and reports through a callback.
            IsInitialized = true;
            Debug.Log("FB Init");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Events.Add((logEvent, valueToSum, parameters));
            string s = "";
            if (parameters != null)
                foreach (KeyValuePair<string, object> p in parameters) s += " " + p.Key + "=" + p.Value;
            Debug.Log("FB LogAppEvent " + logEvent + s);
        }
    }
}
