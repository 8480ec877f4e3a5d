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
		int iCount = MonoSingleton<FetchFacebookData>.Instance.m_LeaderboardArrayList.Length;
		m_iCurrentLeaderboard = (m_iCurrentLeaderboard + iCount - 1) % iCount;
		LoadLeaderboard();
	}

	public void LeaderboardRightBtnPress()
	{
		int iCount = MonoSingleton<FetchFacebookData>.Instance.m_LeaderboardArrayList.Length;
		m_iCurrentLeaderboard = (m_iCurrentLeaderboard + 1) % iCount;
		LoadLeaderboard();
	}

	/// <summary>
	/// The scores fetched for the previous leaderboard are dropped, so the table waits for this one's.
	/// </summary>
	private void LoadLeaderboard()
	{
		FetchFacebookData data = MonoSingleton<FetchFacebookData>.Instance;
		data.RestFetchedScore();
		data.LoadHighScore(data.m_LeaderboardArrayList[m_iCurrentLeaderboard], m_LeaderboardTable, m_LeaderboardRowPrefab, OnLeaderboardLoaded);
	}

	private void OnLeaderboardLoaded(int iType)
	{
		m_LeaderboardTitle.text = ((eRalletecLeaderboardItemType)iType).ToString();
	}
}
