// Stands in for the plug-ins' native callbacks: a hidden object that runs their calls on a later frame, as device messages arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginCallbackRunner : MonoBehaviour
{
	static PluginCallbackRunner s_runner;
	readonly List<KeyValuePair<int, Action>> m_pending = new List<KeyValuePair<int, Action>>();

	public static void Later(Action action)
	{
		if (s_runner == null)
		{
			GameObject go = new GameObject("PluginCallbackRunner");
			DontDestroyOnLoad(go);
			s_runner = go.AddComponent<PluginCallbackRunner>();
		}
		s_runner.m_pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = m_pending.FindAll(p => p.Key < Time.frameCount);
		m_pending.RemoveAll(p => p.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> p in due)
		{
			try
			{
				p.Value();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}
	}
}
