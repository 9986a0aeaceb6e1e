// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass / AndroidJavaObject, the Android runtime reached
// through the engine: the player's current activity (checkPermission, showAppSettings, startActivity) and
// android.content.Intent. The host sets the permission state and reads back what was started.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal const string Intent = "android.content.Intent";
        internal const string Player = "com.unity3d.player.UnityPlayer";
        internal const string Activity = "com.unity3d.player.UnityPlayerActivity";

        private readonly string className;
        private string action, type;
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        /// <summary>
        /// The arguments are ignored and only Intent can be built here, whereas Unity passes the
        /// arguments to the Java constructor and accepts any class the app contains.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) : this(className, className == Intent)
        {
        }

        internal AndroidJavaObject(string className, bool known)
        {
            if (!known)
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        /// <summary>
        /// Only these five static fields are known here, whereas Unity reads any static field the
        /// Java class has.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case Player + ".currentActivity": return (T)(object)AndroidJavaClass.CurrentActivity;
                case Intent + ".ACTION_SEND": return (T)(object)"android.intent.action.SEND";
                case Intent + ".EXTRA_SUBJECT": return (T)(object)"android.intent.extra.SUBJECT";
                case Intent + ".EXTRA_TITLE": return (T)(object)"android.intent.extra.TITLE";
                case Intent + ".EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        private object Invoke(string methodName, object[] args)
        {
            switch (className + "." + methodName)
            {
                case Intent + ".setAction": action = (string)args[0]; return this;
                case Intent + ".setType": type = (string)args[0]; return this;
                case Intent + ".putExtra": extras[(string)args[0]] = args[1]; return this;
                case Intent + ".getAction": return action;
                case Intent + ".getStringExtra":
                    object v;
                    return extras.TryGetValue((string)args[0], out v) ? v as string : null;
                case Activity + ".checkPermission":
                    // Index 0 is the storage permission, the only one the app asks for.
                    return AndroidJavaClass.PermissionState;
                case Activity + ".showAppSettings":
                    AndroidJavaClass.AppSettingsShown++;
                    Debug.Log("AndroidJavaObject showAppSettings");
                    return null;
                case Activity + ".startActivity":
                    AndroidJavaObject intent = (AndroidJavaObject)args[0];
                    // The intent is only recorded and logged, whereas on a device Android would
                    // launch the matching activity.
                    AndroidJavaClass.StartedActivities.Add(intent);
                    Debug.Log("AndroidJavaObject startActivity " + intent.action + " " + intent.type);
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>What checkPermission answers for the storage permission: "PERMISSION_GRANTED",
        /// "PERMISSION_DENIED", "PERMISSION_BLOCKED_OR_NEVER_ASKED", or null for not asked yet.</summary>
        public static string PermissionState;
        public static int AppSettingsShown;                    // times the app's settings page was opened
        public static readonly List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();  // intents, in order
        internal static AndroidJavaObject CurrentActivity;

        static AndroidJavaClass()
        {
            EngineHost.OnReset += Reset;
            Reset();
        }

        private static void Reset()
        {
            PermissionState = "PERMISSION_GRANTED";
            AppSettingsShown = 0;
            StartedActivities.Clear();
            CurrentActivity = new AndroidJavaObject(Activity, true);
        }

        /// <summary>
        /// Only Intent and UnityPlayer can be wrapped here, whereas Unity accepts any class present
        /// in the app.
        /// </summary>
        public AndroidJavaClass(string className) : base(className, className == Intent || className == Player)
        {
        }
    }
}
