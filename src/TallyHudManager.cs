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
	/// The same keys as the main menu's rank.
	/// </summary>
	public void SetRankText(ERangerRanks eRank)
	{
		m_RankLabel.key = HudRangerHQ.RankKey(eRank);
		m_RankLabel.Localize();
	}
}
