// Stands in for the maker's device information plug-in: SD screen and low-end device, from the engine stand-in's settings.
using UnityEngine;

public static class DeviceInfo
{
	public static bool IsSD()
	{
		return Engine.IsSD;
	}

	public static bool IsLowEnd()
	{
		return Engine.IsLowEnd;
	}
}
