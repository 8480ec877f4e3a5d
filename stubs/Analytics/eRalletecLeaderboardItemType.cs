// Stands in for the maker's analytics plug-in's leaderboard types: the scores a run posts.
public enum eRalletecLeaderboardItemType
{
	Distance,
	Credits
}
