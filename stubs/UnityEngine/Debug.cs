// Stands in for Unity's Debug: each call writes one line to standard output, marked by level.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Engine.IsDebugBuild; } }

		static void Write(string level, object message)
		{
			Console.Out.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
			Console.Out.Flush();
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Error", e.GetType().FullName + ": " + e.Message); }
	}
}
