/// <summary>
/// Chapter and mission numbers of the last level played, for analytics events.
/// </summary>
public static class AnalyticsHelper
{
	/// <summary>
	/// Story levels give their chapter and mission (1 to 4), marathon levels chapter 99 and their
	/// number, no level -1 for both.
	/// </summary>
	public static void SetChapterAndMission(out int chapter, out int mission)
	{
		int iLevel = (int)SaveGameManager.Instance.PlayerSlot.LastLevelPlayed;

		if (iLevel == (int)ELevels.eNoLevel)
		{
			chapter = -1;
			mission = -1;
		}
		else if (iLevel >= (int)ELevels.eMarathonChapter1)
		{
			chapter = 99;
			mission = iLevel - (int)ELevels.eMarathonChapter1 + 1;
		}
		else
		{
			chapter = (iLevel - 1) / 4 + 1;
			mission = (iLevel - 1) % 4 + 1;
		}
	}
}
