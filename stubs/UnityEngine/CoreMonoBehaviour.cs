// Part of the plain stand-in for the Unity engine: MonoBehaviour (coroutines, print).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Registers each coroutine with Engine; a destroyed component or an object that is not live
	/// gets none.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_onEnabled, m_started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, null, false);
			IEnumerator e = m == null ? null : Engine.Invoke(this, m, null) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (m_destroyed || !m_gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.s_coroutines.Add(c);
			Engine.Run(c);
			return c;
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}
}
