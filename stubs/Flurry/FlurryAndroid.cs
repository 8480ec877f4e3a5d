// Stands in for the Flurry analytics plug-in for Android: sessions are logged and counted.
using UnityEngine;

public static class FlurryAndroid
{
	public static bool SessionActive;
	public static int SessionsStarted;

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		Debug.Log("Flurry session started (key " + apiKey + ")");
		SessionActive = true;
		SessionsStarted++;
	}

	public static void onEndSession()
	{
		Debug.Log("Flurry session ended");
		SessionActive = false;
	}
}
