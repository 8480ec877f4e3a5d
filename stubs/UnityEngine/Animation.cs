// Stands in for Unity's legacy Animation, AnimationClip and AnimationState: clips only keep time (Time.time), nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		readonly Animation m_anim;
		bool m_bEnabled;
		float m_fTime;
		float m_fSpeed = 1f;
		float m_fClock;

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
			if (m_fSpeed >= 0f ? m_fTime >= length : m_fTime <= 0f)
			{
				m_bEnabled = false;
				m_fTime = 0f;
			}
		}

		internal void Start()
		{
			Advance();
			m_bEnabled = true;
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

		public void Sample() { foreach (AnimationState s in m_states) s.Advance(); }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
	}
}
