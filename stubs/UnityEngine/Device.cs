// Stands in for Unity's Screen, SleepTimeout and SystemInfo of the stand-in Android device.

namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_iSleepTimeout = SleepTimeout.SystemSetting;
		public static int sleepTimeout { get { return s_iSleepTimeout; } set { s_iSleepTimeout = value; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static int graphicsDeviceVendorID { get { return 0x5143; } }
	}
}
