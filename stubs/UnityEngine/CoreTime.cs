// Part of the plain stand-in for the Unity engine: Time, advanced by Engine.Step with a fixed frame time.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_realtime, s_sinceLevel;
		internal static float s_deltaTime = 1f / 30f, s_timeScale = 1f;
		internal static int s_frameCount;

		public static float deltaTime { get { return s_deltaTime; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
		public static float time { get { return (float)s_time; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return (float)s_sinceLevel; } }
		public static int frameCount { get { return s_frameCount; } }

		internal static void Reset()
		{
			s_time = s_realtime = s_sinceLevel = 0;
			s_timeScale = 1f;
			s_frameCount = 0;
			s_deltaTime = Engine.FrameTime;
		}

		/// <summary>
		/// deltaTime here is always Engine.FrameTime times timeScale, and realtimeSinceStartup
		/// grows by Engine.FrameTime each frame, where Unity measures both from the real clock.
		/// </summary>
		internal static void BeginFrame() { s_deltaTime = Engine.FrameTime * s_timeScale; }

		internal static void EndFrame()
		{
			s_time += s_deltaTime;
			s_sinceLevel += s_deltaTime;
			s_realtime += Engine.FrameTime;
			s_frameCount++;
		}
	}
}
