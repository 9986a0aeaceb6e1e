// Stand-in for the Retinad analytics SDK: the collector's switch and the context it tags data with.
using UnityEngine;

namespace Retinad
{
    public static class DataCollector
    {
        private static bool active;
        private static string contextOverride;

        static DataCollector()
        {
            EngineHost.OnReset += () => { active = false; contextOverride = string.Empty; };
            contextOverride = string.Empty;
        }

        public static bool Active
        {
            get { return active; }
            set { active = value; Debug.Log("DataCollector Active " + value); }
        }

        public static string ContextOverride
        {
            get { return contextOverride; }
            set { contextOverride = value; Debug.Log("DataCollector ContextOverride " + value); }
        }
    }
}
