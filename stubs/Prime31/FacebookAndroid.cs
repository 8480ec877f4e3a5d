// Stands in for Prime31's FacebookAndroid: the plug-in's session calls; their answers come as FacebookManager events on a later frame.
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	Everyone
}

public static class FacebookAndroid
{
	public static void init()
	{
		Debug.Log("FacebookAndroid.init");
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("FacebookAndroid.loginWithReadPermissions " + string.Join(",", permissions));
		PluginCallbackRunner.Later(() => FacebookManager.RaiseLogin(FacebookSession.OpenSession(permissions)));
	}

	/// <summary>
	/// The audience only goes to the log here; the plug-in hands it to the native Facebook SDK's
	/// reauthorization.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions " + string.Join(",", permissions) + " " + defaultAudience);
		PluginCallbackRunner.Later(() => FacebookManager.RaiseReauthorization(FacebookSession.AddPublishPermissions(permissions)));
	}

	public static bool isSessionValid()
	{
		return FacebookSession.Open;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(FacebookSession.Permissions);
	}

	public static void logout()
	{
		Debug.Log("FacebookAndroid.logout");
		FacebookSession.Close();
	}
}
