// Stand-in for the Unity engine (UnityEngine.VR): VRDevice, the headset the engine reports, which the host sets.
namespace UnityEngine.VR
{
	public static class VRDevice
	{
		/// <summary>The headset's model name; "" when none is connected.</summary>
		public static string model { get; set; } = "";

		static VRDevice() { EngineHost.OnReset += () => model = ""; }
	}
}
