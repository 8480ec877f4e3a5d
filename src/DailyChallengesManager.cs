using UnityEngine;
using System;

/// <summary>
/// Picks today's challenge from the date and keeps it in the profile for the day; tracks the
/// run's progress against the value to beat.
/// </summary>
public class DailyChallengesManager : MonoSingleton<DailyChallengesManager>
{
	/// <summary>
	/// By EDailyChallengeType: the first value to beat, and how much it grows after a completion.
	/// </summary>
	public float[] m_afStartValues = { 10, 1000, 300 };
	public float[] m_afIncrements = { 5, 500, 100 };

	private float[] m_afProgress = new float[3];

	public EDailyChallengeType TodayChallengeType
	{
		get { return SaveGameManager.Instance.PlayerSlot.DailyChallengeType; }
	}

	/// <summary>
	/// Challenges follow each other day by day.
	/// </summary>
	private static EDailyChallengeType GetChallengeTypeForDate(DateTime date)
	{
		int iCount = Enum.GetValues(typeof(EDailyChallengeType)).Length;
		return (EDailyChallengeType)(int)(date.Date.Ticks / TimeSpan.TicksPerDay % iCount);
	}

	/// <summary>
	/// On a new day (or when forced) today's challenge replaces the last one, not completed and
	/// its message not yet shown.
	/// </summary>
	public void InitializeDailyChallenge(bool bForce)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		DateTime today = DateTimeManager.Instance.CurrentDate.Date;

		if (bForce || profile.DailyChallengeDate.Date != today)
		{
			EDailyChallengeType eType = GetChallengeTypeForDate(today);
			profile.DailyChallengeType = eType;
			profile.DailyChallengeDate = today;
			profile.CurrentDailyChallengeCompleted = (int)PlayerProfile.DailyChallengeCompletittionStatus.NotCompleted;
			profile.SetNewDailyChallengeMessageDisplayed(false);
			if (profile.GetDailyChallengeValueToBeat(eType) <= 0)
			{
				profile.SetDailyChallengeValueToBeat(eType, m_afStartValues[(int)eType]);
			}
			m_afProgress = new float[m_afProgress.Length];
			SaveGameManager.Instance.Save();
		}
	}

	public bool IsNewDailyChallengeMessageDisplayed()
	{
		return SaveGameManager.Instance.PlayerSlot.IsNewDailyChallengeMessageDisplayed();
	}

	public void SetNextValueToBeat(EDailyChallengeType eType)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.SetDailyChallengeValueToBeat(eType, profile.GetDailyChallengeValueToBeat(eType) + m_afIncrements[(int)eType]);
	}

	/// <summary>
	/// Adds to the run's progress; reaching the value to beat of today's challenge completes it.
	/// </summary>
	public void UpdateChallenge(EDailyChallengeType eType, float fAmount)
	{
		m_afProgress[(int)eType] += fAmount;

		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		if (eType == TodayChallengeType && !profile.IsDailyChallengeCompleted() &&
			m_afProgress[(int)eType] >= profile.GetDailyChallengeValueToBeat(eType))
		{
			profile.CurrentDailyChallengeCompleted = (int)PlayerProfile.DailyChallengeCompletittionStatus.Completed;
		}
	}

	public void ResetChallenge(EDailyChallengeType eType)
	{
		m_afProgress[(int)eType] = 0;
	}
}
