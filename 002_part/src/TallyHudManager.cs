using UnityEngine;

/// <summary>
/// The tally screen: its buttons and the ranger's rank.
/// </summary>
public class TallyHudManager : MonoSingleton<TallyHudManager>
{
	public GameObject[] m_Buttons;
	public UILocalize m_RankLabel;

	public void EnableAllButtons(bool bEnable)
	{
		foreach (GameObject button in m_Buttons)
		{
			button.SetActive(bEnable);
		}
	}

	/// <summary>
	/// The same keys as the main menu's rank; an unknown rank keeps the previous key.
	/// </summary>
	public void SetRankText(ERangerRanks eRank)
	{
		switch (eRank)
		{
			case ERangerRanks.eRecruit:
				m_RankLabel.key = "Avatar_Title_Rank_Recluit";
				break;
			case ERangerRanks.eCadet:
				m_RankLabel.key = "Avatar_Title_Rank_Cadet";
				break;
			case ERangerRanks.eRanger1:
				m_RankLabel.key = "Avatar_Title_Rank_Ranger1stClass";
				break;
			case ERangerRanks.eSergeant:
				m_RankLabel.key = "Avatar_Title_Rank_Sergeant";
				break;
			case ERangerRanks.eLieutenant:
				m_RankLabel.key = "Avatar_Title_Rank_Lieutenant";
				break;
			case ERangerRanks.eCaptain:
				m_RankLabel.key = "Avatar_Title_Rank_Captain";
				break;
			case ERangerRanks.eColonel:
				m_RankLabel.key = "Avatar_Title_Rank_Colonel";
				break;
			case ERangerRanks.eGeneral:
				m_RankLabel.key = "Avatar_Title_Rank_General";
				break;
			case ERangerRanks.ePrimeCommander:
				m_RankLabel.key = "Avatar_Title_Rank_PrimeCommander";
				break;
		}
		m_RankLabel.Localize();
	}
}
