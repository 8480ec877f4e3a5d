using UnityEngine;

/// <summary>
/// The menu's friends leaderboard: the arrows step through FetchFacebookData's leaderboards and load the one shown.
/// </summary>
public class FacebookMenuHandler : MonoSingleton<FacebookMenuHandler>
{
	public GameObject m_LeaderboardTable;
	public GameObject m_LeaderboardRowPrefab;
	public UILabel m_LeaderboardTitle;

	private int m_iCurrentLeaderboard = 0;

	public void LeaderboardLeftBtnPress()
	{
		LoadLeaderboard(-1);
	}

	public void LeaderboardRightBtnPress()
	{
		LoadLeaderboard(1);
	}

	/// <summary>
	/// The scores fetched for the previous leaderboard are dropped, so the table waits for this one's.
	/// </summary>
	private void LoadLeaderboard(int iStep)
	{
		FetchFacebookData data = MonoSingleton<FetchFacebookData>.Instance;
		int iCount = data.m_LeaderboardArrayList.Length;
		m_iCurrentLeaderboard = (m_iCurrentLeaderboard + iCount + iStep) % iCount;
		data.RestFetchedScore();
		data.LoadHighScore(data.m_LeaderboardArrayList[m_iCurrentLeaderboard], m_LeaderboardTable, m_LeaderboardRowPrefab, OnLeaderboardLoaded);
	}

	private void OnLeaderboardLoaded(int iType)
	{
		m_LeaderboardTitle.text = ((eRalletecLeaderboardItemType)iType).ToString();
	}
}
