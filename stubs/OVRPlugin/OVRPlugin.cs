// Stand-in for the Oculus runtime (OVRPlugin): the headset and device values it reports; the host
// changes them (userPresent = false is the headset taken off).
using System;
using UnityEngine;

public static class OVRPlugin
{
    public static bool userPresent;
    public static int cpuLevel, gpuLevel, vsyncCount;
    public static float ipd, batteryTemperature, batteryLevel, systemVolume;
    public static Version nativeSDKVersion;
    public static string latency;             // comma-separated fields

    static OVRPlugin()
    {
        EngineHost.OnReset += Reset;
        Reset();
    }

    private static void Reset()
    {
        userPresent = true;
        cpuLevel = gpuLevel = 2;
        vsyncCount = 1;
        ipd = 0.064f;
        batteryTemperature = 30f;
        batteryLevel = 1f;
        systemVolume = 1f;
        nativeSDKVersion = new Version(1, 0, 0);
        latency = "Render: 0.0ms,TimeWarp: 0.0ms,PostPresent: 0.0ms";
    }
}
