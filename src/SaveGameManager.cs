using UnityEngine;

/// <summary>
/// Keeps the player's profile as one PlayerPrefs entry.
/// 
/// This class is a Singleton
/// </summary>
public class SaveGameManager
{
	private const string PROFILE_KEY = "PlayerProfile";

	private PlayerProfile m_PlayerSlot = null;

	private static SaveGameManager sInstance = null;
	public static SaveGameManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new SaveGameManager();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// The loaded profile; the first access loads it when no one has yet.
	/// </summary>
	public PlayerProfile PlayerSlot
	{
		get
		{
			if (m_PlayerSlot == null)
			{
				Load();
			}
			return m_PlayerSlot;
		}
	}

	/// <summary>
	/// Reads the saved profile, or starts a new one when none is saved.
	/// </summary>
	public void Load()
	{
		string strJson = PlayerPrefs.GetString(PROFILE_KEY, string.Empty);
		if (strJson.Length > 0)
		{
			m_PlayerSlot = PlayerProfile.FromJson(strJson);
		}
		else
		{
			m_PlayerSlot = new PlayerProfile();
		}
	}

	public void Save()
	{
		PlayerPrefs.SetString(PROFILE_KEY, PlayerSlot.ToJson());
	}

	public void Flush()
	{
		PlayerPrefs.Save();
	}

	public bool DoesProfileExist()
	{
		return PlayerPrefs.HasKey(PROFILE_KEY);
	}

	/// <summary>
	/// A ranger exists once its sex has been chosen.
	/// </summary>
	public bool DoesRangerExist()
	{
		return PlayerSlot.Sex != ERangerSex.eNone;
	}

	public void ResetRangerInfo()
	{
		PlayerSlot.ResetRanger();
		Save();
		Flush();
	}

	/// <summary>
	/// On a new day (or when forced) the gems of the secret levels can be collected again.
	/// </summary>
	public void CheckForGemInSecretLevels(bool bForce)
	{
		if (bForce || PlayerSlot.LastPlayingDate.Date != DateTimeManager.Instance.CurrentDate.Date)
		{
			PlayerSlot.SetLevelsGemReward(ELevels.eChapter1Level4, 0);
			PlayerSlot.SetLevelsGemReward(ELevels.eChapter2Level4, 0);
			PlayerSlot.SetLevelsGemReward(ELevels.eChapter3Level4, 0);
			PlayerSlot.SetLevelsGemReward(ELevels.eChapter4Level4, 0);
			PlayerSlot.SetLevelsGemReward(ELevels.eChapter5Level4, 0);
			Save();
		}
	}

	public void UpdateLastPlayingDate()
	{
		PlayerSlot.LastPlayingDate = DateTimeManager.Instance.CurrentDate.Date;
		Save();
		Flush();
	}
}
