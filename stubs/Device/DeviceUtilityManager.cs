// Stands in for the maker's device utility plug-in: ids of this device, stable across runs (derived from the machine name).
using System;
using System.Security.Cryptography;
using System.Text;

namespace DeviceUtility
{
	public static class DeviceUtilityManager
	{
		public static string GetDeviceUniqueIdentifier()
		{
			return Hash("unique:" + Environment.MachineName);
		}

		public static string GetDeviceAndroidId()
		{
			return Hash("android:" + Environment.MachineName).Substring(0, 16);
		}

		static string Hash(string text)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
