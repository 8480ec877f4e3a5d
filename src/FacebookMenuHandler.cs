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
	private bool m_bLoading = false;

	/// <summary>
	/// The screen opens on the shown leaderboard, for a player signed in.
	/// </summary>
	void OnEnable()
	{
		if (Facebook_Handler.isUserLoggedIn())
		{
			LoadLeaderboard(0);
		}
	}

	public void LeaderboardLeftBtnPress()
	{
		LoadLeaderboard(-1);
	}

	public void LeaderboardRightBtnPress()
	{
		LoadLeaderboard(1);
	}

	/// <summary>
	/// One load at a time, as FetchFacebookData keeps one set of scores that every waiting load would take: a press
	/// during a load only moves the shown leaderboard, which loads when that one is in.
	/// </summary>
	private void LoadLeaderboard(int iStep)
	{
		FetchFacebookData data = MonoSingleton<FetchFacebookData>.Instance;
		int iCount = data.m_LeaderboardArrayList.Length;
		m_iCurrentLeaderboard = (m_iCurrentLeaderboard + iCount + iStep) % iCount;
		if (m_bLoading)
		{
			return;
		}
		m_bLoading = true;
		data.RestFetchedScore();
		data.LoadHighScore(data.m_LeaderboardArrayList[m_iCurrentLeaderboard], m_LeaderboardTable, m_LeaderboardRowPrefab, OnLeaderboardLoaded);
	}

	/// <summary>
	/// The title names the rows just made; another leaderboard shown meanwhile loads next.
	/// </summary>
	private void OnLeaderboardLoaded(int iType)
	{
		m_bLoading = false;
		m_LeaderboardTitle.text = ((eRalletecLeaderboardItemType)iType).ToString();
		if (iType != (int)MonoSingleton<FetchFacebookData>.Instance.m_LeaderboardArrayList[m_iCurrentLeaderboard])
		{
			LoadLeaderboard(0);
		}
	}
}
