/*
 * Keeps every saved value of the player in one private ProfileData object and exposes it through
 * properties and typed getters and setters. ToJson and FromJson convert that object to JSON and
 * back with System.Text.Json, so anything that must survive a save has to be a public field of
 * ProfileData. Store items and level gem rewards live in dictionaries keyed by enum names. The
 * daily challenge targets sit in an array indexed by challenge type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The player's saved state. SaveGameManager keeps it in PlayerPrefs as the JSON of its data.
/// </summary>
public class PlayerProfile
{
	/// <summary>
	/// Values follow declaration order, 0 to 2, and the profile compares its stored int against
	/// them.
	/// </summary>
	public enum DailyChallengeCompletittionStatus
	{
		NotCompleted,
		Completed,
		CompletedMessageisplayed,
	}

	private class ProfileData
	{
		public float m_fCredits;
		public float m_fJewels;
		public float m_fTotalCreditsCollected;
		public float m_fTotalDistance;
		public float m_fTotalTimePlayed;
		/// <summary>
		/// These dictionaries are keyed by enum member names, so renaming a member loses its saved
		/// count, while reordering members keeps it.
		/// </summary>
		public Dictionary<string, int> m_Consumables = new Dictionary<string, int>();
		public Dictionary<string, int> m_Upgrades = new Dictionary<string, int>();
		public Dictionary<string, int> m_Unlocks = new Dictionary<string, int>();
		public Dictionary<string, int> m_Premiums = new Dictionary<string, int>();
		public Dictionary<string, int> m_LevelsGemReward = new Dictionary<string, int>();
		public bool m_bFTUEStore1Done;
		public bool m_bFTUEStore2Done;
		public bool m_bFTUEStoreEnable;
		public bool m_bUserNotFirstTime;
		/// <summary>
		/// These enum fields are written as numbers, because the options add no string converter,
		/// so reordering these enums changes what a saved profile means.
		/// </summary>
		public ELevels m_eLastLevelPlayed = ELevels.eNoLevel;
		public ELevels m_eLastLevelUnlocked = ELevels.eNoLevel;
		public ERangerSex m_eSex = ERangerSex.eNone;
		public string m_strName = string.Empty;
		public ERangerRanks m_eRank = ERangerRanks.eRecruit;
		public EDailyChallengeType m_eDailyChallengeType;
		/// <summary>
		/// One slot per EDailyChallengeType: index 0 is enemies killed, 1 is meters run, and 2 is
		/// distance without collecting credits.
		/// </summary>
		public float[] m_afDailyChallengeValues = new float[3];
		public int m_iDailyChallengeStatus;
		public bool m_bNewDailyChallengeMessageDisplayed;
		public DateTime m_DailyChallengeDate;
		public DateTime m_DailySupplyDate;
		public DateTime m_LastPlayingDate;
	}

	/// <summary>
	/// IncludeFields is needed because ProfileData has only public fields; without it the
	/// serializer writes an empty object and reads nothing back.
	/// </summary>
	private static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

	private ProfileData m_Data = new ProfileData();

	public string ToJson()
	{
		return JsonSerializer.Serialize(m_Data, s_JsonOptions);
	}

	public static PlayerProfile FromJson(string strJson)
	{
		PlayerProfile profile = new PlayerProfile();
		// The whole data object is replaced. Fields missing from the JSON keep ProfileData's
		// initial values, such as eNoLevel and eRecruit.
		profile.m_Data = JsonSerializer.Deserialize<ProfileData>(strJson, s_JsonOptions);
		return profile;
	}

	public float CreditsAmount
	{
		get { return m_Data.m_fCredits; }
		set { m_Data.m_fCredits = value; }
	}

	public float JewelsAmount
	{
		get { return m_Data.m_fJewels; }
		set { m_Data.m_fJewels = value; }
	}

	public float TotalCreditsCollected
	{
		get { return m_Data.m_fTotalCreditsCollected; }
		set { m_Data.m_fTotalCreditsCollected = value; }
	}

	public float TotalDistance
	{
		get { return m_Data.m_fTotalDistance; }
		set { m_Data.m_fTotalDistance = value; }
	}

	public float TotalTimePlayed
	{
		get { return m_Data.m_fTotalTimePlayed; }
		set { m_Data.m_fTotalTimePlayed = value; }
	}

	public bool IsFTUEStore1Done
	{
		get { return m_Data.m_bFTUEStore1Done; }
		set { m_Data.m_bFTUEStore1Done = value; }
	}

	public bool IsFTUEStore2Done
	{
		get { return m_Data.m_bFTUEStore2Done; }
		set { m_Data.m_bFTUEStore2Done = value; }
	}

	public bool IsFTUEStoreEnable
	{
		get { return m_Data.m_bFTUEStoreEnable; }
		set { m_Data.m_bFTUEStoreEnable = value; }
	}

	public bool IsUserNotFirstTime
	{
		get { return m_Data.m_bUserNotFirstTime; }
		set { m_Data.m_bUserNotFirstTime = value; }
	}

	public ELevels LastLevelPlayed
	{
		get { return m_Data.m_eLastLevelPlayed; }
		set { m_Data.m_eLastLevelPlayed = value; }
	}

	public ELevels LastLevelUnlocked
	{
		get { return m_Data.m_eLastLevelUnlocked; }
		set { m_Data.m_eLastLevelUnlocked = value; }
	}

	public ERangerSex Sex
	{
		get { return m_Data.m_eSex; }
		set { m_Data.m_eSex = value; }
	}

	public string Name
	{
		get { return m_Data.m_strName; }
		set { m_Data.m_strName = value; }
	}

	public ERangerRanks Rank
	{
		get { return m_Data.m_eRank; }
		set { m_Data.m_eRank = value; }
	}

	public DateTime LastPlayingDate
	{
		get { return m_Data.m_LastPlayingDate; }
		set { m_Data.m_LastPlayingDate = value; }
	}

	public DateTime DailySupplyDate
	{
		get { return m_Data.m_DailySupplyDate; }
		set { m_Data.m_DailySupplyDate = value; }
	}

	#region store items
	public int GetConsumableAmount(Consumable.EType eType)
	{
		// Returns 0 for a type that was never set; the other dictionary getters behave the same
		// way.
		return m_Data.m_Consumables.GetValueOrDefault(eType.ToString());
	}

	public void SetConsumableAmount(Consumable.EType eType, int iAmount)
	{
		m_Data.m_Consumables[eType.ToString()] = iAmount;
	}

	/// <summary>
	/// A consumable opens once the level the store catalogue names for it is unlocked.
	/// </summary>
	public bool IsConsumableLocked(Consumable.EType eType)
	{
		// Compares enum values: the consumable stays locked while the last unlocked level comes
		// before the level the catalogue names for it.
		return LastLevelUnlocked < MonoSingleton<StoreManager>.Instance.GetConsumableUnlockLevel(eType);
	}

	public int GetUpgradeLevel(Upgrade.EType eType)
	{
		// 0 means not bought; StoreManager raises the level by one for each purchase.
		return m_Data.m_Upgrades.GetValueOrDefault(eType.ToString());
	}

	public void SetUpgradeLevel(Upgrade.EType eType, int iLevel)
	{
		m_Data.m_Upgrades[eType.ToString()] = iLevel;
	}

	public int GetUnlockAmount(Unlock.EType eType)
	{
		return m_Data.m_Unlocks.GetValueOrDefault(eType.ToString());
	}

	public void SetUnlockAmount(Unlock.EType eType, int iAmount)
	{
		m_Data.m_Unlocks[eType.ToString()] = iAmount;
	}

	public int GetPremiumAmount(Premium.EType eType)
	{
		return m_Data.m_Premiums.GetValueOrDefault(eType.ToString());
	}

	public void SetPremiumAmount(Premium.EType eType, int iAmount)
	{
		m_Data.m_Premiums[eType.ToString()] = iAmount;
	}
	#endregion

	#region levels gems
	public int GetLevelsGemReward(ELevels eLevel)
	{
		return m_Data.m_LevelsGemReward.GetValueOrDefault(eLevel.ToString());
	}

	public void SetLevelsGemReward(ELevels eLevel, int iGems)
	{
		m_Data.m_LevelsGemReward[eLevel.ToString()] = iGems;
	}
	#endregion

	#region daily challenge
	public EDailyChallengeType DailyChallengeType
	{
		get { return m_Data.m_eDailyChallengeType; }
		set { m_Data.m_eDailyChallengeType = value; }
	}

	public DateTime DailyChallengeDate
	{
		get { return m_Data.m_DailyChallengeDate; }
		set { m_Data.m_DailyChallengeDate = value; }
	}

	/// <summary>
	/// One of DailyChallengeCompletittionStatus, as an int.
	/// </summary>
	public int CurrentDailyChallengeCompleted
	{
		get { return m_Data.m_iDailyChallengeStatus; }
		set { m_Data.m_iDailyChallengeStatus = value; }
	}

	public float GetDailyChallengeValueToBeat(EDailyChallengeType eType)
	{
		// The cast type picks the slot, so RunNumberofMeters reads index 1.
		return m_Data.m_afDailyChallengeValues[(int)eType];
	}

	public void SetDailyChallengeValueToBeat(EDailyChallengeType eType, float fValue)
	{
		m_Data.m_afDailyChallengeValues[(int)eType] = fValue;
	}

	public bool IsNewDailyChallengeMessageDisplayed()
	{
		return m_Data.m_bNewDailyChallengeMessageDisplayed;
	}

	public void SetNewDailyChallengeMessageDisplayed(bool bDisplayed)
	{
		m_Data.m_bNewDailyChallengeMessageDisplayed = bDisplayed;
	}

	public bool IsDailyChallengeCompleted()
	{
		// Any status except NotCompleted counts, so both 1 and 2 return true.
		return CurrentDailyChallengeCompleted != (int)DailyChallengeCompletittionStatus.NotCompleted;
	}

	public bool IsDailyChallengeCompletedMessageDisplayed()
	{
		// Only status 2 means the completion message has already been shown.
		return CurrentDailyChallengeCompleted == (int)DailyChallengeCompletittionStatus.CompletedMessageisplayed;
	}
	#endregion

	/// <summary>
	/// Empties the ranger: sex, name, rank and totals. Money and store items stay.
	/// </summary>
	public void ResetRanger()
	{
		m_Data.m_eSex = ERangerSex.eNone;
		m_Data.m_strName = string.Empty;
		m_Data.m_eRank = ERangerRanks.eRecruit;
		// Besides money and store items, the level gem rewards, the FTUE flags, level progress and
		// the daily challenge also stay.
		m_Data.m_fTotalCreditsCollected = 0;
		m_Data.m_fTotalDistance = 0;
		m_Data.m_fTotalTimePlayed = 0;
	}

	public void Dump()
	{
		// Logs the same JSON that ToJson returns for saving.
		Debug.Log("PlayerProfile: " + ToJson());
	}
}
