// Stand-in for the UnityEngine types the network code uses (Debug, Time, WaitForSeconds).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public static class Time
	{
		// seconds since the last frame: the host sets it each frame to the real time passed (Unity's fixed step until then)
		public static float deltaTime { get; set; } = 0.02f;
	}

	// yielded by a coroutine: resume it after this many seconds
	public class WaitForSeconds
	{
		public readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
