// Stand-in for the Unity engine (UnityEngine): Debug, which prints each message as a line on the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message?.ToString() ?? "Null"));
		public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
	}
}
