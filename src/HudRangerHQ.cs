/*
 * Fills the Ranger HQ labels from the saved profile each time UpdateRangerInfo is called. Every
 * label is optional and is skipped when unassigned.
 */
using UnityEngine;

/// <summary>
/// The Ranger HQ screen: the ranger's name, rank and totals.
/// </summary>
public class HudRangerHQ : MonoSingleton<HudRangerHQ>
{
	/// <summary>
	/// Indexed by the rank's int value, so these nine keys must stay in the same order as
	/// ERangerRanks.
	/// </summary>
	private static readonly string[] RANK_KEYS = { "Recluit", "Cadet", "Ranger1stClass", "Sergeant", "Lieutenant", "Captain", "Colonel", "General", "PrimeCommander" };

	public UILabel m_NameLabel;
	public UILocalize m_RankLabel;
	public UILabel m_CreditsLabel;
	public UILabel m_DistanceLabel;
	public UILabel m_TimeLabel;

	/// <summary>
	/// The rank's text key, as the main menu names it.
	/// </summary>
	public static string RankKey(ERangerRanks eRank)
	{
		return "Avatar_Title_Rank_" + RANK_KEYS[(int)eRank];
	}

	public void UpdateRangerInfo()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;

		if (m_NameLabel != null)
		{
			m_NameLabel.text = profile.Name;
		}
		if (m_RankLabel != null)
		{
			m_RankLabel.key = RankKey(profile.Rank);
			m_RankLabel.Localize();
		}
		if (m_CreditsLabel != null)
		{
			// The "0" format rounds to a whole number, so 12.6 credits show as 13.
			m_CreditsLabel.text = profile.TotalCreditsCollected.ToString("0");
		}
		if (m_DistanceLabel != null)
		{
			m_DistanceLabel.text = profile.TotalDistance.ToString("0");
		}
		if (m_TimeLabel != null)
		{
			int iSeconds = (int)profile.TotalTimePlayed;
			// Hours are not wrapped: 3725 seconds show as 1:02:05, and 360000 seconds show as
			// 100:00:00.
			m_TimeLabel.text = string.Format("{0}:{1:00}:{2:00}", iSeconds / 3600, iSeconds / 60 % 60, iSeconds % 60);
		}
	}
}
