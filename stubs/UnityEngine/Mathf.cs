// Stands in for Unity's Mathf and Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static int s_iSeed = Environment.TickCount;
		static System.Random s_rng = new System.Random(s_iSeed);

		public static int seed
		{
			get { return s_iSeed; }
			// A seed replays System.Random's sequence, so the numbers differ from what Unity gives
			// for the same seed.
			set { s_iSeed = value; s_rng = new System.Random(value); }
		}

		/// <summary>Upper bound excluded; min when the two are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			return max > min ? min + s_rng.Next(max - min) : min - s_rng.Next(min - max);
		}
	}
}
