using UnityEngine;

/// <summary>
/// Plays the menu music on its AudioSource, looping; one is made in the scene when none is there.
/// </summary>
public class MenuMusic : MonoBehaviour
{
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
		if (!source.isPlaying)
		{
			source.clip = Resources.Load("Audio/MenuMusic", typeof(AudioClip)) as AudioClip;
			source.loop = true;
			source.Play();
		}
	}
}
