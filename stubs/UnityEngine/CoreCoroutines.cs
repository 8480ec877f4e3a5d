// Part of the plain stand-in for the Unity engine: coroutines and what they wait on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>
	/// In Unity AsyncOperation is a YieldInstruction; here it waits as a CustomYieldInstruction
	/// until marked done.
	/// </summary>
	public class AsyncOperation : CustomYieldInstruction
	{
		internal bool m_done;
		internal AsyncOperation(bool done) { m_done = done; }
		public override bool keepWaiting { get { return !m_done; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal CustomYieldInstruction m_wait;
		internal bool m_done;
		internal double m_until;
		internal int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}
}
