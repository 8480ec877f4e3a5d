using UnityEngine;

/// <summary>
/// Plays the menu music on its AudioSource, looping; one is made in the scene when none is there.
/// </summary>
public class MenuMusic : MonoBehaviour
{
	public AudioClip m_Music;

	private static MenuMusic m_Instance = null;
	public static MenuMusic Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(MenuMusic)) as MenuMusic;
				if (m_Instance == null)
				{
					m_Instance = new GameObject("MenuMusic").AddComponent<MenuMusic>();
				}
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Music already playing goes on from where it is.
	/// </summary>
	public void PlayMusic()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		if (m_Music == null)
		{
			m_Music = Resources.Load("Audio/MenuMusic", typeof(AudioClip)) as AudioClip;
		}
		if (!source.isPlaying)
		{
			source.clip = m_Music;
			source.loop = true;
			source.Play();
		}
	}
}
