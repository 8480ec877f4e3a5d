// Stands in for Unity's Input: keys and axes come from Engine.SetKey and Engine.SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void Reset()
		{
			s_held.Clear();
			s_axes.Clear();
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
				s_held.Add(key);
			else
				s_held.Remove(key);
		}

		internal static void SetAxis(string name, float value) { s_axes[name] = value; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		/// <summary>
		/// An axis that was never set gives 0 here, where Unity throws, and set values come back
		/// without Unity's smoothing.
		/// </summary>
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }
	}
}
