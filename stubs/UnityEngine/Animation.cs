// Stands in for Unity's legacy Animation, AnimationClip, AnimationState and AnimationEvent: clips only keep time (Time.time), nothing moves;
// a clip's events are sent to the animation's object as its time passes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	public class AnimationState
	{
		readonly Animation m_anim;
		bool m_bEnabled;
		float m_fTime;
		float m_fSpeed = 1f;
		float m_fClock;
		float m_fEventTime;

		internal AnimationState(Animation anim, AnimationClip clip, string name)
		{
			m_anim = anim;
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float length { get { return clip.length; } }

		public bool enabled { get { Advance(); return m_bEnabled; } set { Advance(); m_bEnabled = value; } }
		public float time { get { Advance(); return m_fTime; } set { Advance(); m_fTime = value; } }
		public float speed { get { Advance(); return m_fSpeed; } set { Advance(); m_fSpeed = value; } }

		/// <summary>Runs the clip's time on by the game time passed since the last look, while the component plays;
		/// a clip stops at its end and rewinds.</summary>
		internal void Advance()
		{
			float now = Time.time, dt = now - m_fClock;
			m_fClock = now;
			if (!m_bEnabled || dt <= 0f || !m_anim || !m_anim.enabled || !m_anim.gameObject.activeInHierarchy)
				return;
			m_fTime += dt * m_fSpeed;
			bool bEnd = m_fSpeed >= 0f ? m_fTime >= length : m_fTime <= 0f;
			m_fTime = Mathf.Clamp(m_fTime, 0f, length);
			SendEvents();
			if (bEnd)
			{
				m_bEnabled = false;
				m_fTime = m_fEventTime = 0f;
			}
		}

		/// <summary>Sends the events the clip's time passed, in its direction, since the last look; a jump against it sends none.</summary>
		internal void SendEvents()
		{
			float fFrom = m_fEventTime;
			m_fEventTime = m_fTime;
			foreach (AnimationEvent e in clip.m_events.ToArray())
				if (m_fSpeed >= 0f ? fFrom < e.time && e.time <= m_fTime : m_fTime <= e.time && e.time < fFrom)
					m_anim.gameObject.SendMessage(e.functionName);
		}

		internal void Start()
		{
			Advance();
			m_bEnabled = true;
			m_fEventTime = -1f;
		}

		internal void Halt()
		{
			Advance();
			m_bEnabled = false;
			m_fTime = 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }

		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState(this, clip, newName));
		}

		public bool Play() { return clip != null && Play(clip.name); }

		/// <summary>A name with no clip yet gets a clip of the default length, as the art is not here.</summary>
		public bool Play(string animation)
		{
			if (this[animation] == null)
				AddClip(clip != null && clip.name == animation ? clip : new AnimationClip { name = animation }, animation);
			foreach (AnimationState s in m_states)
				if (s.name != animation)
					s.Halt();
			this[animation].Start();
			return true;
		}

		public void Sample() { foreach (AnimationState s in m_states) { s.Advance(); if (s.enabled) s.SendEvents(); } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
	}
}
