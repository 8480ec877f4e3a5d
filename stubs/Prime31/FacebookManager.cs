// Stands in for Prime31's FacebookManager: the plug-in's session events.
using System;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> reauthorizationFailedEvent;

	/// <summary>sessionOpenedEvent when error is null, else loginFailedEvent.</summary>
	internal static void RaiseLogin(string error)
	{
		if (error == null)
		{
			sessionOpenedEvent?.Invoke();
		}
		else
		{
			loginFailedEvent?.Invoke(error);
		}
	}

	/// <summary>reauthorizationSucceededEvent when error is null, else reauthorizationFailedEvent.</summary>
	internal static void RaiseReauthorization(string error)
	{
		if (error == null)
		{
			reauthorizationSucceededEvent?.Invoke();
		}
		else
		{
			reauthorizationFailedEvent?.Invoke(error);
		}
	}
}
