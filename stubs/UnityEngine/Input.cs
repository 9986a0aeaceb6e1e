// Stand-in for the Unity engine (UnityEngine): Input. The host presses keys and mouse buttons, which are
// down during the next frame only, and sets the device orientation.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Mouse buttons are kept as the engine's key codes Mouse0.. (323 + button).
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static DeviceOrientation deviceOrientation { get; set; }

		static Input()
		{
			EngineHost.OnReset += () => { pending.Clear(); down.Clear(); deviceOrientation = DeviceOrientation.Unknown; };
			// A frame begins: what was pressed since the last frame is down now, the previous presses are over.
			EngineHost.BeforeUpdate += dt => { down = pending; pending = new HashSet<KeyCode>(); };
		}

		/// <summary>Host-facing: the key is down during the next frame only.</summary>
		public static void PressKey(KeyCode key) => pending.Add(key);

		/// <summary>Host-facing: mouse button 0 (left), 1 (right) or 2 (middle) is down during the next frame only.</summary>
		public static void PressMouseButton(int button) => pending.Add((KeyCode)(323 + button));

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => down.Contains((KeyCode)(323 + button));
	}
}
