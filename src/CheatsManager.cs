using UnityEngine;

/// <summary>
/// The debug cheats behind UICheatButton.
/// </summary>
public class CheatsManager : MonoSingleton<CheatsManager>
{
	public float m_fGodModeCredits = 999999;
	public float m_fGodModeJewels = 9999;

	private bool m_bCheatsEnabled = false;

	/// <summary>
	/// Set by LevelsCheat; level selection then opens every mission.
	/// </summary>
	public bool CheatsEnabled
	{
		get { return m_bCheatsEnabled; }
	}

	/// <summary>
	/// Everything affordable: the top rank and plenty of credits and jewels.
	/// </summary>
	public void GodMode()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.CreditsAmount = m_fGodModeCredits;
		profile.JewelsAmount = m_fGodModeJewels;
		profile.Rank = ERangerRanks.ePrimeCommander;
		SaveProfile();
	}

	public void LevelsCheat()
	{
		m_bCheatsEnabled = true;
		SaveGameManager.Instance.PlayerSlot.LastLevelUnlocked = ELevels.eChapter5Level4;
		SaveProfile();
	}

	/// <summary>
	/// Clears the totals and the gems collected in the secret levels.
	/// </summary>
	public void ResetAchievements()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.TotalCreditsCollected = 0;
		profile.TotalDistance = 0;
		profile.TotalTimePlayed = 0;
		SaveGameManager.Instance.CheckForGemInSecretLevels(true);
		SaveProfile();
	}

	/// <summary>
	/// Clears every saved value and starts a new profile, with today's challenge.
	/// </summary>
	public void DeleteProfile()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		SaveGameManager.Instance.Load();
		DailyChallengesManager.Instance.InitializeDailyChallenge(false);
	}

	public void LanguageSpanish()
	{
		SetLanguage("Spanish");
	}

	public void LanguageFrench()
	{
		SetLanguage("French");
	}

	public void LanguageGerman()
	{
		SetLanguage("German");
	}

	public void LanguageItalian()
	{
		SetLanguage("Italian");
	}

	public void LanguageEnglish()
	{
		SetLanguage("English");
	}

	private void SetLanguage(string strLanguage)
	{
		Localization.instance.currentLanguage = strLanguage;
		PlayerPrefs.SetString("Language", strLanguage);
	}

	private void SaveProfile()
	{
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();
	}
}
