// Stands in for Unity's Screen, SleepTimeout, ScreenOrientation and SystemInfo of the stand-in Android device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_iSleepTimeout = SleepTimeout.SystemSetting;
		internal static ScreenOrientation s_eOrientation = ScreenOrientation.Portrait;
		public static int width { get { return Engine.DisplayMetrics.widthPixels; } }
		public static int height { get { return Engine.DisplayMetrics.heightPixels; } }
		public static float dpi { get { return Engine.DisplayMetrics.densityDpi; } }
		public static int sleepTimeout { get { return s_iSleepTimeout; } set { s_iSleepTimeout = value; } }
		public static ScreenOrientation orientation { get { return s_eOrientation; } set { s_eOrientation = value; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
		public static string deviceModel { get { return "Android Phone"; } }
		public static int graphicsDeviceVendorID { get { return 0x5143; } }
	}
}
