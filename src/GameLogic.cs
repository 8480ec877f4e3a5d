using UnityEngine;
using System.Collections;

/// <summary>
/// State of the run being played: its mode, the pause, the volume to restore, the second chance and the run's end.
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
	/// Health at 0 stops the run. With a SecondChance owned the player is asked: used, health is full
	/// again and the run (or the boss battle) goes on; cancelled, or with none owned, the run is lost.
	/// </summary>
	public void OnHealthOut()
	{
		MonoSingleton<Player>.Instance.StopRunning();
		if (SaveGameManager.Instance.PlayerSlot.GetConsumableAmount(Consumable.EType.SecondChance) > 0)
		{
			m_eSecondChanceResult = ESecondChanceResult.None;
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiSecondChance, true);
			StartCoroutine(WaitForSecondChance());
		}
		else
		{
			EndRun(false);
		}
	}

	private IEnumerator WaitForSecondChance()
	{
		while (m_eSecondChanceResult == ESecondChanceResult.None)
		{
			yield return null;
		}
		if (m_eSecondChanceResult == ESecondChanceResult.Canceled)
		{
			EndRun(false);
			yield break;
		}
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.SetConsumableAmount(Consumable.EType.SecondChance, profile.GetConsumableAmount(Consumable.EType.SecondChance) - 1);
		MonoSingleton<PlayerHealth>.Instance.Health = MonoSingleton<PlayerHealth>.Instance.m_iMaxHealth;
		if (!MonoSingleton<HudManager>.Instance.guiBossBattle.activeSelf)
		{
			MonoSingleton<Player>.Instance.StartRunning();
		}
	}

	/// <summary>
	/// The run is won or lost. A won story level unlocks the next mission (regular missions 1 to 3),
	/// records a bonus level's gem and, at a chapter's third level, raises the rank to that chapter's;
	/// a lost boss battle makes the retry start at the boss. Then, as when leaving from the pause, the
	/// run's scores are added and saved and the loading scene takes the player to the tally.
	/// </summary>
	public void EndRun(bool bWon)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		PlayerPrefs.SetInt("WonLevel", bWon ? 1 : 0);
		if (bWon)
		{
			int iChapter, iMission;
			AnalyticsHelper.SetChapterAndMission(out iChapter, out iMission);
			if (iMission <= 3 && profile.LastLevelPlayed > profile.LastLevelUnlocked)
			{
				profile.LastLevelUnlocked = profile.LastLevelPlayed;
			}
			if (iMission == 4)
			{
				profile.SetLevelsGemReward(profile.LastLevelPlayed, 1);
			}
			if (iMission == 3 && profile.Rank < (ERangerRanks)iChapter)
			{
				profile.Rank = (ERangerRanks)iChapter;
			}
		}
		else if (MonoSingleton<HudManager>.Instance.guiBossBattle.activeSelf)
		{
			PlayerPrefs.SetInt("BossBattleDeath", 1);
		}
		PlayerPrefs.SetString("LoadingFromLevel", "yes");
		UIButtonManager.Instance.OnClick(EUIButtonFunctions.LoadLevel, "");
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
