// Stands in for the ChartBoost ads plug-in for Android: interstitials are logged.
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void showInterstitial(string location)
	{
		Debug.Log("ChartBoost interstitial shown at " + location);
	}
}
