// Stands in for Prime31's FacebookManager: the plug-in's session events.
using System;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> reauthorizationFailedEvent;

	internal static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null)
		{
			sessionOpenedEvent();
		}
	}

	internal static void RaiseLoginFailed(string error)
	{
		if (loginFailedEvent != null)
		{
			loginFailedEvent(error);
		}
	}

	internal static void RaiseReauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null)
		{
			reauthorizationSucceededEvent();
		}
	}

	internal static void RaiseReauthorizationFailed(string error)
	{
		if (reauthorizationFailedEvent != null)
		{
			reauthorizationFailedEvent(error);
		}
	}
}
