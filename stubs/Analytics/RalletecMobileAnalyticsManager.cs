// Stands in for the maker's mobile analytics plug-in: after Initialize, each event is logged and kept in SentEvents.
using System.Collections.Generic;
using UnityEngine;

public class RalletecMobileAnalyticsManager : MonoBehaviour
{
	static RalletecMobileAnalyticsManager s_instance;

	/// <summary>Every event sent, as { name, data, param1, param2, param3 } (nulls where not given).</summary>
	public static readonly List<string[]> SentEvents = new List<string[]>();

	public static void Initialize(string version, string gameId, string androidId)
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("RalletecMobileAnalyticsManager");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<RalletecMobileAnalyticsManager>();
		}
		Debug.Log("Analytics initialized: version " + version + ", game " + gameId + ", device " + androidId);
	}

	public static RalletecMobileAnalyticsManager getInstance()
	{
		return s_instance;
	}

	public void SendEvent(string eventName, string eventData)
	{
		SendEvent(eventName, eventData, null, null, null);
	}

	public void SendEvent(string eventName, string eventData, string param1, string param2, string param3)
	{
		string[] sent = new string[] { eventName, eventData, param1, param2, param3 };
		SentEvents.Add(sent);
		Debug.Log("Analytics event: " + string.Join(" | ", sent));
	}
}
