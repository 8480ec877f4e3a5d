// Stands in for Unity's Input: keys and axes come from Engine.SetKey and Engine.SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> s_changedFrame = new Dictionary<KeyCode, int>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void Reset()
		{
			s_held.Clear();
			s_changedFrame.Clear();
			s_axes.Clear();
		}

		/// <summary>A change made between frames shows in GetKeyDown/GetKeyUp during the next frame.</summary>
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down ? !s_held.Add(key) : !s_held.Remove(key))
				return;
			s_changedFrame[key] = Time.frameCount;
		}

		internal static void SetAxis(string name, float value) { s_axes[name] = value; }

		static bool ChangedThisFrame(KeyCode key) { return s_changedFrame.TryGetValue(key, out int f) && f == Time.frameCount; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_held.Contains(key) && ChangedThisFrame(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_held.Contains(key) && ChangedThisFrame(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static int touchCount { get { return 0; } }
	}
}
