// Part of the plain stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke, print).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_onEnabled, m_started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartNamed(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartNamed(methodName, value, true); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine, null); }

		Coroutine StartNamed(string methodName, object value, bool hasArg)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value, hasArg);
			IEnumerator e = m == null ? null : Engine.Invoke(this, m, value) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(e, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (m_destroyed || !m_gameObject.activeInHierarchy || !m_gameObject.InScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.s_coroutines.Add(c);
			Engine.Run(c);
			return c;
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName, null, null); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine, null); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, null, null, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null, null); }

		public void Invoke(string methodName, float time) { Engine.s_invokes.Add(new Engine.Invocation(this, methodName, time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.s_invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate)); }
		public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, this)); }
		public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, this) && i.m_name == methodName); }
		public bool IsInvoking() { return Engine.s_invokes.Exists(i => ReferenceEquals(i.m_owner, this)); }
		public bool IsInvoking(string methodName) { return Engine.s_invokes.Exists(i => ReferenceEquals(i.m_owner, this) && i.m_name == methodName); }
	}
}
