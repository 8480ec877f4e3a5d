using UnityEngine;

/// <summary>
/// One sound action of a cookery book: play its clip, or stop the book's source.
/// </summary>
public class Recipe
{
	public enum ERecipeName
	{
		eMenuDefaultOnClickAudio,
		eMenuPlayLevelAudio,
		eMenuStoryModeOnClickAudio,
		eMenuChapterWheelAudio,
		ePlayerStopFootStep,
		ePlayerPlayFootStep,
		ePlayerPlayFreeFall,
		ePlayerStopFreeFall,
		ePlayerPlayZipLine,
		ePlayerStopZipLine,
	}

	public enum EAction
	{
		ePlay,
		eStop,
	}

	private ERecipeName m_eName;
	private EAction m_eAction;
	private AudioClip m_Clip;
	private bool m_bLoop;

	/// <summary>
	/// The clip is read from Resources/Audio under the recipe's name; without one the source plays no clip.
	/// </summary>
	public Recipe(ERecipeName eName, EAction eAction, bool bLoop)
	{
		m_eName = eName;
		m_eAction = eAction;
		m_bLoop = bLoop;
		if (eAction == EAction.ePlay)
		{
			m_Clip = Resources.Load("Audio/" + eName.ToString(), typeof(AudioClip)) as AudioClip;
		}
	}

	public ERecipeName Name
	{
		get { return m_eName; }
	}

	public void Execute(AudioSource source)
	{
		if (m_eAction == EAction.eStop)
		{
			source.Stop();
		}
		else
		{
			source.clip = m_Clip;
			source.loop = m_bLoop;
			source.Play();
		}
	}
}
