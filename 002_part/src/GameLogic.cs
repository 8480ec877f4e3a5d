using UnityEngine;

/// <summary>
/// State of the run being played: its mode, the pause, the volume to restore and the second chance answer.
/// </summary>
public class GameLogic : MonoSingleton<GameLogic>
{
	public enum ESecondChanceResult
	{
		None,
		Used,
		Canceled,
	};

	private bool m_bPaused = false;
	private float m_fGlobalVolume = 1.0f;
	private ESecondChanceResult m_eSecondChanceResult = ESecondChanceResult.None;

	/// <summary>
	/// Story levels are the eChapter ones; the eMarathonChapter levels are the endless mode.
	/// </summary>
	public bool IsStoryMode()
	{
		ELevels eLevel = SaveGameManager.Instance.PlayerSlot.LastLevelPlayed;
		return eLevel >= ELevels.eChapter1Level1 && eLevel <= ELevels.eChapter5Level4;
	}

	/// <summary>
	/// Pausing keeps the listener's volume, so it can be restored once the volume is muted.
	/// </summary>
	public bool Paused
	{
		set
		{
			if (value && !m_bPaused)
			{
				m_fGlobalVolume = AudioListener.volume;
			}
			m_bPaused = value;
		}

		get
		{
			return m_bPaused;
		}
	}

	public float GlobalVolume
	{
		get
		{
			return m_fGlobalVolume;
		}
	}

	public ESecondChanceResult SecondChanceResult
	{
		set
		{
			m_eSecondChanceResult = value;
		}

		get
		{
			return m_eSecondChanceResult;
		}
	}

	/// <summary>
	/// Keeps the run's distance and credits as its scores for the tally, then saves the profile to disk.
	/// </summary>
	public void SavePlayerProfile()
	{
		PlayerProgressionManager progression = MonoSingleton<PlayerProgressionManager>.Instance;
		PlayerPrefs.SetInt("RunDistance", (int)progression.Distance);
		PlayerPrefs.SetInt("RunCredits", progression.PickedCoins);
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();
	}
}
