/*
 * Checks three profile behaviours: that the player profile persists, that the daily challenge
 * follows the day's rules, and which chapter and mission numbers are reported to analytics. The
 * date is forced by writing the date manager's private field through reflection, so each daily
 * challenge step sees a day and hour the test chooses. The save test tears down the whole engine
 * between saving and loading, so every value it reads back must come from the flushed prefs file.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the profile and the daily features.
/// </summary>
public class ProfileRulesTests : EngineTest
{
	/// <summary>
	/// Writes the private m_date field of the date manager's singleton through reflection, so later
	/// calls see the chosen date and time; it depends on that exact field name.
	/// </summary>
	private static void SetDate(DateTime date)
	{
		typeof(DateTimeManager).GetField("m_date", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DateTimeManager.Instance, date);
	}

	[Fact]
	public void ProfileSurvivesSaveFlushAndFreshLoad()
	{
		// The test starts with no saved profile, so the existence check after the reload shows
		// that the save created one.
		Assert.False(SaveGameManager.Instance.DoesProfileExist());
		PlayerProfile profile = Profile;
		profile.CreditsAmount = 1250;
		profile.JewelsAmount = 7.5f;
		profile.Name = "Kara";
		profile.LastLevelUnlocked = ELevels.eChapter2Level3;
		profile.SetConsumableAmount(Consumable.EType.HealthGel, 3);
		profile.SetUnlockAmount(Unlock.EType.MarathonLvl2, 1);
		profile.SetLevelsGemReward(ELevels.eChapter1Level4, 1);
		// Flush is needed here because Engine.Reset below discards every in-memory object, so only
		// what reached the prefs file survives.
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();

		Engine.Reset();
		// Points the fresh engine back at the same prefs file the save was flushed to before
		// loading.
		Engine.PlayerPrefsPath = m_strPrefsPath;
		SaveGameManager.Instance.Load();

		profile = Profile;
		Assert.True(SaveGameManager.Instance.DoesProfileExist());
		Assert.Equal(1250, profile.CreditsAmount);
		Assert.Equal(7.5f, profile.JewelsAmount);
		Assert.Equal("Kara", profile.Name);
		Assert.Equal(ELevels.eChapter2Level3, profile.LastLevelUnlocked);
		Assert.Equal(3, profile.GetConsumableAmount(Consumable.EType.HealthGel));
		// DropZone was never set, so this checks that an unset consumable reads back as zero.
		Assert.Equal(0, profile.GetConsumableAmount(Consumable.EType.DropZone));
		Assert.Equal(1, profile.GetUnlockAmount(Unlock.EType.MarathonLvl2));
		Assert.Equal(1, profile.GetLevelsGemReward(ELevels.eChapter1Level4));
	}

	[Fact]
	public void DailyChallengeIsKeptForTheDayAndChangesWithTheDate()
	{
		DailyChallengesManager manager = Make<DailyChallengesManager>("Daily");
		PlayerProfile profile = Profile;
		SetDate(new DateTime(2024, 3, 10, 9, 0, 0));

		// On the first initialisation of a day, the challenge's start value becomes the value to
		// beat, so reporting exactly that value completes it.
		manager.InitializeDailyChallenge(false);
		EDailyChallengeType first = manager.TodayChallengeType;
		Assert.Equal(manager.m_afStartValues[(int)first], profile.GetDailyChallengeValueToBeat(first));
		manager.UpdateChallenge(first, manager.m_afStartValues[(int)first]);
		// The flag is set on the profile and read back through the manager below, which shows that
		// both use the same state; the completed message has not been shown yet.
		profile.SetNewDailyChallengeMessageDisplayed(true);
		Assert.True(profile.IsDailyChallengeCompleted());
		Assert.False(profile.IsDailyChallengeCompletedMessageDisplayed());

		// Same day, later hour: initialising again keeps the type and leaves both flags as they
		// were.
		SetDate(new DateTime(2024, 3, 10, 22, 0, 0));
		manager.InitializeDailyChallenge(false);
		Assert.Equal(first, manager.TodayChallengeType);
		Assert.True(manager.IsNewDailyChallengeMessageDisplayed());
		Assert.True(profile.IsDailyChallengeCompleted());

		// Next day: a different challenge is picked and the completion and message flags start
		// over.
		SetDate(new DateTime(2024, 3, 11, 8, 0, 0));
		manager.InitializeDailyChallenge(false);
		Assert.NotEqual(first, manager.TodayChallengeType);
		Assert.False(manager.IsNewDailyChallengeMessageDisplayed());
		Assert.False(profile.IsDailyChallengeCompleted());
	}

	/// <summary>
	/// No level gives -1 for both values; a story level gives its chapter and mission; a marathon
	/// level gives chapter 99 and its chapter number as the mission.
	/// </summary>
	[Theory]
	[InlineData(ELevels.eNoLevel, -1, -1)]
	[InlineData(ELevels.eChapter2Level3, 2, 3)]
	[InlineData(ELevels.eMarathonChapter4, 99, 4)]
	public void AnalyticsChapterAndMission(ELevels eLevel, int iChapter, int iMission)
	{
		Profile.LastLevelPlayed = eLevel;

		int chapter, mission;
		AnalyticsHelper.SetChapterAndMission(out chapter, out mission);

		Assert.Equal(iChapter, chapter);
		Assert.Equal(iMission, mission);
	}
}
