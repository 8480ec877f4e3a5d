// Stands in for the iTween tweening library: Hash, RotateBy and RotateAdd, run by an iTween component on the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable m_args;
	string m_strMethod;
	Vector3 m_vAmount;
	float m_fTime = 1f;
	bool m_bLoop;
	bool m_bRealTime;
	bool m_bRunning;
	float m_fElapsed;
	float m_fLastRealTime;
	Quaternion m_qStart;

	/// <summary>Pairs of key and value into a Hashtable, as iTween's calls take them.</summary>
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
			h.Add(args[i], args[i + 1]);
		return h;
	}

	/// <summary>Turns by "x"/"y"/"z" in fractions of a whole turn.</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "by", 360f);
	}

	/// <summary>Turns by "x"/"y"/"z" in degrees.</summary>
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, "add", 1f);
	}

	static void Launch(GameObject target, Hashtable args, string method, float unit)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args)
			a[e.Key.ToString().ToLower()] = e.Value;
		Vector3 amount = Vector3.zero;
		if (a.Contains("x")) amount.x = Convert.ToSingle(a["x"]);
		if (a.Contains("y")) amount.y = Convert.ToSingle(a["y"]);
		if (a.Contains("z")) amount.z = Convert.ToSingle(a["z"]);
		amount *= unit;

		iTween t = target.AddComponent<iTween>();
		t.m_args = a;
		t.m_strMethod = method;
		t.m_vAmount = amount;
		if (a.Contains("speed"))
			t.m_fTime = amount.magnitude / Convert.ToSingle(a["speed"]);
		else if (a.Contains("time"))
			t.m_fTime = Convert.ToSingle(a["time"]);
		if (a.Contains("looptype"))
			t.m_bLoop = a["looptype"].ToString() == "loop";
		if (a.Contains("ignoretimescale"))
			t.m_bRealTime = (bool)a["ignoretimescale"];
		t.m_fLastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (m_args == null)
			return;
		float now = Time.realtimeSinceStartup;
		m_fElapsed += m_bRealTime ? now - m_fLastRealTime : Time.deltaTime;
		m_fLastRealTime = now;
		if (!m_bRunning && !Begin())
			return;

		if (m_fElapsed < m_fTime)
		{
			transform.localRotation = m_qStart * Quaternion.Euler(m_vAmount * (m_fElapsed / m_fTime));
			return;
		}

		transform.localRotation = m_qStart * Quaternion.Euler(m_vAmount);
		Hashtable args = m_args;
		if (m_bLoop)
		{
			m_fElapsed = 0f;
			transform.localRotation = m_qStart;
		}
		else
		{
			m_bRunning = false;
			m_args = null;
			Destroy(this);
		}
		if (args.Contains("oncomplete"))
		{
			GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	// iTween's conflict rule: a running tween of the same kind with other arguments gives way; one with the same arguments keeps on and this one is dropped.
	bool Begin()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.m_bRunning || other.m_strMethod != m_strMethod)
				continue;
			if (SameArgs(other.m_args))
			{
				m_args = null;
				Destroy(this);
				return false;
			}
			other.m_bRunning = false;
			other.m_args = null;
			Destroy(other);
		}
		m_bRunning = true;
		m_qStart = transform.localRotation;
		return true;
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != m_args.Count)
			return false;
		foreach (DictionaryEntry e in m_args)
			if (!other.Contains(e.Key) || !Equals(other[e.Key], e.Value))
				return false;
		return true;
	}
}
