// Stands in for Unity's AudioListener, AudioSource and AudioClip: no sound, but play state and time are kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		internal static float s_fVolume = 1f;
		public static float volume { get { return s_fVolume; } set { s_fVolume = value; } }
	}

	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		float m_fTime;
		float m_fClock;
		public AudioClip clip;
		public bool loop;

		/// <summary>Runs on in real time while playing; a clip that does not loop ends after its length.</summary>
		void Advance()
		{
			float now = Time.realtimeSinceStartup, dt = now - m_fClock;
			m_fClock = now;
			if (!m_bPlaying || dt <= 0f || !enabled || !gameObject.activeInHierarchy)
				return;
			m_fTime += dt;
			float len = clip != null ? clip.length : 0f;
			if (m_fTime >= len)
			{
				if (loop && len > 0f)
					m_fTime %= len;
				else
				{
					m_bPlaying = false;
					m_fTime = 0f;
				}
			}
		}

		public bool isPlaying { get { Advance(); return m_bPlaying; } }

		public void Play()
		{
			Advance();
			m_bPlaying = clip != null;
		}

		public void Stop()
		{
			Advance();
			m_bPlaying = false;
			m_fTime = 0f;
		}
	}
}
