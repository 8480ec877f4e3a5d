/*
 * Builds single components outside any scene and checks how the run applies its rules to the
 * static Profile. Each test sets the Profile fields it depends on, makes one call, and then reads
 * those fields back. Because of this, no test depends on a loaded scene. Only the consumable test
 * steps frames, and it does so around a single call.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The run's rules: the mode by level, a consumable selected with none owned, and the tally's rank and buttons.
/// </summary>
public class RunRulesTests : EngineTest
{
	[Theory]
	[InlineData(ELevels.eChapter1Level1, true)]
	[InlineData(ELevels.eMarathonChapter1, false)]
	public void IsStoryMode_FollowsTheLevelPlayed(ELevels eLevel, bool bStory)
	{
		// Only Profile.LastLevelPlayed changes between rows. A chapter level is expected to count
		// as story mode and a marathon chapter is not.
		GameLogic logic = Make<GameLogic>("GameLogic");
		Profile.LastLevelPlayed = eLevel;
		Assert.Equal(bStory, logic.IsStoryMode());
	}

	/// <summary>
	/// Each row gives the level played, the level unlocked before, and the rank before, followed by
	/// the expected unlock, the gem reward stored for the played level, and the expected rank. In
	/// row three, winning eChapter2Level4 leaves the unlock at eChapter2Level2 and records a gem
	/// reward of 1. Row two shows that a win never moves the unlock backwards. Row four raises
	/// eRanger1 to eSergeant after a level 3, and row five keeps eSergeant as it is.
	/// </summary>
	[Theory]
	[InlineData(ELevels.eChapter2Level2, ELevels.eChapter2Level1, ERangerRanks.eCadet, ELevels.eChapter2Level2, 0, ERangerRanks.eCadet)]
	[InlineData(ELevels.eChapter1Level2, ELevels.eChapter2Level1, ERangerRanks.eCadet, ELevels.eChapter2Level1, 0, ERangerRanks.eCadet)]
	[InlineData(ELevels.eChapter2Level4, ELevels.eChapter2Level2, ERangerRanks.eCadet, ELevels.eChapter2Level2, 1, ERangerRanks.eCadet)]
	[InlineData(ELevels.eChapter3Level3, ELevels.eChapter3Level2, ERangerRanks.eRanger1, ELevels.eChapter3Level3, 0, ERangerRanks.eSergeant)]
	[InlineData(ELevels.eChapter1Level3, ELevels.eChapter1Level2, ERangerRanks.eSergeant, ELevels.eChapter1Level3, 0, ERangerRanks.eSergeant)]
	public void WonRun_UnlocksALaterRegularMission_RecordsABonusGem_RaisesTheRankAtAThirdLevel(ELevels ePlayed, ELevels eUnlocked, ERangerRanks eRank, ELevels eUnlockedAfter, int iGem, ERangerRanks eRankAfter)
	{
		Profile.LastLevelPlayed = ePlayed;
		Profile.LastLevelUnlocked = eUnlocked;
		Profile.Rank = eRank;
		Make<GameLogic>("GameLogic").EndRun(true);
		Assert.Equal(eUnlockedAfter, Profile.LastLevelUnlocked);
		Assert.Equal(iGem, Profile.GetLevelsGemReward(ePlayed));
		Assert.Equal(eRankAfter, Profile.Rank);
		Assert.Equal("yes", PlayerPrefs.GetString("LoadingFromLevel"));
	}

	[Fact]
	public void ConsumableSelected_WithNoneOwnedDoesNothing()
	{
		Make<StoreManager>("StoreManager");
		Make<LevelRulesManager>("LevelRulesManager");
		PlayerConsumablesManager consumables = Make<PlayerConsumablesManager>("PlayerConsumablesManager");
		Profile.SetConsumableAmount(Consumable.EType.DropZone, 0);
		// Frames are stepped once before the call and once after it, so the components have
		// started and the selection has been handled. The amount stays 0 and the drop zone stays
		// off.
		Frames(1);

		consumables.OnConsumableItemSelected(Consumable.EType.DropZone);
		Frames(1);
		Assert.Equal(0, Profile.GetConsumableAmount(Consumable.EType.DropZone));
		Assert.False(LevelRulesManager.Instance.DropZoneActive);
	}

	[Theory]
	[InlineData(ERangerRanks.eRecruit, "Avatar_Title_Rank_Recluit")]
	[InlineData(ERangerRanks.eRanger1, "Avatar_Title_Rank_Ranger1stClass")]
	[InlineData(ERangerRanks.ePrimeCommander, "Avatar_Title_Rank_PrimeCommander")]
	public void Tally_SetRankTextUsesTheMenuKeys(ERangerRanks eRank, string strKey)
	{
		TallyHudManager tally = Make<TallyHudManager>("Tally");
		tally.m_RankLabel = Make<UILabel>("Rank", tally.transform).gameObject.AddComponent<UILocalize>();
		tally.m_Buttons = new GameObject[] { new GameObject("Retry"), new GameObject("Continue") };

		tally.SetRankText(eRank);
		Assert.Equal(strKey, tally.m_RankLabel.key);

		tally.EnableAllButtons(false);
		Assert.False(tally.m_Buttons[0].activeSelf);
		Assert.False(tally.m_Buttons[1].activeSelf);
	}
}
