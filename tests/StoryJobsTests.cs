/*
 * Drives the menu scene's story and marathon screens with taps, swipes, frames and waits. It then
 * checks the chapter wheel's angles, the mission buttons, the unlock popup, and the Profile,
 * PlayerPrefs and analytics events these leave behind. OpenMenu seeds and saves a profile, starts
 * analytics, registers the scenes and makes a StoreManager, and only then loads menu. OpenStory
 * then taps Career and waits for the wheel to settle. The tests treat a chapter at about 315
 * degrees as centred, and a mission load as confirmed when the loading scene opens with the right
 * CurrentScene name.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The story screen's chapter wheel and missions, the unlock popup and the marathon screen, in the host's menu scene.
/// </summary>
public class StoryJobsTests : EngineTest
{
	private const string MISSIONS = "UI Root/Story Mode/Missions/";
	private const string POPUP = "UI Root/PopUp Unlock Levels/";

	/// <summary>
	/// Credits and gems default to 0, so a test that buys something passes its own amounts.
	/// </summary>
	private static void OpenMenu(ELevels eUnlocked, ERangerRanks eRank, float fCredits = 0, float fJewels = 0)
	{
		Profile.Sex = ERangerSex.eMale;
		Profile.Name = "Ranger";
		Profile.IsUserNotFirstTime = true;
		Profile.LastLevelUnlocked = eUnlocked;
		Profile.Rank = eRank;
		Profile.CreditsAmount = fCredits;
		Profile.JewelsAmount = fJewels;
		SaveGameManager.Instance.Save();
		RalletecMobileAnalyticsManager.Initialize("1", "game", "device");
		Scenes.RegisterAll();
		Make<StoreManager>("StoreManager");
		Application.LoadLevel("menu");
		// Two frames let the menu's objects start before the first tap.
		Frames(2);
	}

	private static void OpenStory(ELevels eUnlocked, ERangerRanks eRank, float fCredits = 0, float fJewels = 0)
	{
		OpenMenu(eUnlocked, eRank, fCredits, fJewels);
		Tap("UI Root/Main Menu/Career Button");
		// The two-second wait covers the wheel's turn to its start chapter, which the angle checks
		// in later tests rely on.
		Wait(2f);
	}

	private static string Text(string strPath)
	{
		return HostApp.Find(strPath).GetComponent<UILabel>().text;
	}

	private static bool Open(int iMission)
	{
		// Mission buttons are named with a leading zero, from "01" to "05". A mission counts as
		// open when the BoxCollider on its Normal child is enabled.
		return HostApp.Find(MISSIONS + "0" + iMission + " Button Lvl/Normal").GetComponent<BoxCollider>().enabled;
	}

	private static float Angle(int iChapter)
	{
		// Returns the chapter's z rotation in degrees. About 315 means the chapter holds the
		// centre slot, and 0 means it has not turned yet.
		return HostApp.Find("UI Root/Story Mode/Swipe Area/Wheel/Chapter " + iChapter).transform.rotation.eulerAngles.z;
	}

	private static bool LastEvent(string strName, string strData)
	{
		// Only the last event sent is compared, so this check must come straight after the action
		// that sends the event.
		string[] sent = RalletecMobileAnalyticsManager.SentEvents[RalletecMobileAnalyticsManager.SentEvents.Count - 1];
		return sent[0] == strName && sent[1] == strData;
	}

	[Fact]
	public void OpenStory_TurnsStepByStepToTheLastUnlockedChapter()
	{
		OpenMenu(ELevels.eChapter3Level1, ERangerRanks.eRanger1);
		Tap("UI Root/Main Menu/Career Button");
		// Frames are stepped, at most 30 of them, until chapter 2's title shows, which catches the
		// wheel mid-turn. At that point chapter 2 is centred and chapter 3 has not yet turned.
		for (int i = 0; i < 30 && Text("UI Root/Story Mode/Chapter Title") != Localization.Localize("LevelSelection_Chapter_Title_2"); i++)
		{
			Frames(1);
		}
		Assert.InRange(Angle(2), 314f, 316f);
		Assert.InRange(Angle(3), 0f, 0.1f);
		// Once the turn ends, chapter 3 is centred and selected, and its briefing, title and first
		// mission button follow.
		Wait(2f);
		Assert.InRange(Angle(3), 314f, 316f);
		Assert.Equal(3, SRC_LevelSectionLoadLevel.selectedChapter);
		Assert.Equal(Localization.Localize("LevelSelection_Chapter_Title_3"), Text("UI Root/Story Mode/Chapter Title"));
		Assert.Equal(Localization.Localize("LevelSelection_Box_Briefing_32"), Text("UI Root/Story Mode/Briefing"));
		Assert.Equal(Localization.Localize("LevelSelection_Chapter_Title_3"), Text(MISSIONS + "01 Button Lvl/Normal/Font_Resize1/Chapter"));
		Assert.True(HostApp.Find(MISSIONS + "01 Button Lvl").activeSelf);
		Assert.False(HostApp.Find(MISSIONS + "05 Button Lvl").activeSelf);
		// With chapter 3 level 1 as the last unlocked level, missions 1, 2 and 4 are open and
		// mission 3 is closed. The bonus mission 4 only asks for its NaviBand when it is loaded.
		Assert.Equal(new[] { true, true, false, true }, new[] { Open(1), Open(2), Open(3), Open(4) });
		Assert.False(HostApp.Find("UI Root/Story Mode/Unlock Text").activeSelf);
	}

	/// <summary>
	/// Each row gives the last level won, the chapter expected to show, and the selected button.
	/// Winning eChapter1Level3 moves on to chapter 2 and its button 01. With nothing won, chapter 1
	/// selects button 05, the one whose briefing is the tutorial.
	/// </summary>
	[Theory]
	[InlineData(ELevels.eNoLevel, 1, "05")]
	[InlineData(ELevels.eChapter1Level3, 2, "01")]
	[InlineData(ELevels.eChapter4Level2, 4, "03")]
	[InlineData(ELevels.eChapter5Level3, 5, "01")]
	public void OpenStory_ShowsTheChapterAfterTheLastLevelWon_AndSelectsItsNextMission(ELevels eWon, int iChapter, string strButton)
	{
		// The capture covers the whole opening, so an error logged at any point while the wheel
		// turns fails the row.
		Assert.DoesNotContain("[Error]", CaptureLog(() => OpenStory(eWon, ERangerRanks.eLieutenant)));
		Assert.Equal(Localization.Localize("LevelSelection_Chapter_Title_" + iChapter), Text("UI Root/Story Mode/Chapter Title"));
		Assert.True(HostApp.Find(MISSIONS + strButton + " Button Lvl/Selected").activeSelf);
	}

	[Theory]
	[InlineData(ELevels.eChapter1Level1, 1)]
	[InlineData(ELevels.eChapter1Level3, 2)]
	public void OpenStory_Again_TurnsFromTheChapterShown(ELevels eWon, int iChapter)
	{
		OpenStory(eWon, ERangerRanks.eCadet);
		// One swipe down moves the wheel a chapter away before Back is tapped. Reopening is
		// expected to turn the wheel back to that row's chapter and centre it.
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area"), FingerGestures.SwipeDirection.Down);
		Wait(1f);
		Tap("UI Root/Story Mode/Back");
		Tap("UI Root/Main Menu/Career Button");
		Wait(3f);
		Assert.Equal(iChapter, SRC_LevelSectionLoadLevel.selectedChapter);
		Assert.InRange(Angle(iChapter), 314f, 316f);
	}

	[Theory]
	[InlineData(ELevels.eChapter2Level3, ERangerRanks.eRanger1)]
	[InlineData(ELevels.eChapter3Level3, ERangerRanks.eSergeant)]
	public void Swipe_BackFromARankLockedChapterToAnOpenOne_HidesTheUnlockTexts(ELevels eWon, ERangerRanks eRank)
	{
		// The chapter after the one won is locked at this rank, so a swipe down shows the unlock
		// texts and a swipe back up must hide both of them.
		OpenStory(eWon, eRank);
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area"), FingerGestures.SwipeDirection.Down);
		Wait(1f);
		Assert.True(HostApp.Find("UI Root/Story Mode/Unlock Boss").activeSelf);
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area"), FingerGestures.SwipeDirection.Up);
		Wait(1f);
		Assert.False(HostApp.Find("UI Root/Story Mode/Unlock Boss").activeSelf || HostApp.Find("UI Root/Story Mode/Unlock Title").activeSelf);
	}

	[Fact]
	public void OpenStory_RankTooLowLocksTheChapter_CheatsOpenAll()
	{
		// At rank eRecruit with chapter 2 unlocked, chapter 2 shows its unlock text and only
		// mission 4 has an enabled collider.
		OpenStory(ELevels.eChapter2Level1, ERangerRanks.eRecruit);
		Assert.Equal(Localization.Localize("LevelSelection_Unlock_Ch2"), Text("UI Root/Story Mode/Unlock Text"));
		Assert.Equal(new[] { false, false, false, true }, new[] { Open(1), Open(2), Open(3), Open(4) });

		Tap("UI Root/Story Mode/Back");
		// The cheat is applied from the main menu, and after reopening all four missions are open.
		CheatsManager.Instance.LevelsCheat();
		Tap("UI Root/Main Menu/Career Button");
		Assert.Equal(new[] { true, true, true, true }, new[] { Open(1), Open(2), Open(3), Open(4) });
	}

	[Fact]
	public void OpenStory_Chapter1ShowsButton05AndShiftsTitles_SelectsTheLastUnlockedMission()
	{
		OpenStory(ELevels.eChapter1Level1, ERangerRanks.eRecruit);
		// In chapter 1, button 01 is hidden and button 05 shows, and the titles shift by one:
		// button 02 carries mission 1 and button 03 carries mission 2.
		Assert.False(HostApp.Find(MISSIONS + "01 Button Lvl").activeSelf);
		Assert.True(HostApp.Find(MISSIONS + "05 Button Lvl").activeSelf);
		Assert.Equal(Localization.Localize("LevelSelection_But_Mission1"), Text(MISSIONS + "02 Button Lvl/Selected/Font_Resize1/Title"));
		Assert.Equal(Localization.Localize("LevelSelection_But_Mission2"), Text(MISSIONS + "03 Button Lvl/Normal/Font_Resize1/Title"));
		Assert.Equal(new[] { true, true, false }, new[] { Open(1), Open(2), Open(3) });
		// ClickButtonDelayed: eChapter1Level1 names "02 Button Lvl", which is open, so it is selected and briefed.
		Assert.True(HostApp.Find(MISSIONS + "02 Button Lvl/Selected").activeSelf);
		Assert.Equal(Localization.Localize("LevelSelection_Box_Briefing_12"), Text("UI Root/Story Mode/Briefing"));
		// Each briefing names the mission of its button.
		Assert.StartsWith(Localization.Localize("LevelSelection_But_Mission1"), Text("UI Root/Story Mode/Briefing"));
		// Tapping button 05 briefs the tutorial.
		Tap(MISSIONS + "05 Button Lvl/Normal");
		Assert.StartsWith(Localization.Localize("LevelSelection_But_Tutorial"), Text("UI Root/Story Mode/Briefing"));
	}

	[Fact]
	public void Swipe_TurnsOneStepAndNotWhileTurning()
	{
		OpenStory(ELevels.eChapter1Level1, ERangerRanks.eRecruit);
		// The second swipe arrives while the wheel is still turning and is dropped, so the wheel
		// stops after one step at chapter 2.
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area"), FingerGestures.SwipeDirection.Down);
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area"), FingerGestures.SwipeDirection.Down);
		Wait(1f);
		Assert.Equal(2, SRC_LevelSectionLoadLevel.selectedChapter);
		Assert.True(HostApp.Find(MISSIONS + "01 Button Lvl").activeSelf);

		// A swipe raised on the Wheel child is also expected to turn the wheel back one step.
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Story Mode/Swipe Area/Wheel"), FingerGestures.SwipeDirection.Up);
		Wait(1f);
		Assert.Equal(1, SRC_LevelSectionLoadLevel.selectedChapter);
		Assert.InRange(Angle(1), 314f, 316f);
	}

	[Fact]
	public void ChapterButton_TurnsTheWheelToItsChapter()
	{
		OpenStory(ELevels.eChapter1Level1, ERangerRanks.eRecruit);
		// A tap sets the selected chapter at once, and the wheel reaches it within two seconds.
		// Chapter 4 is still locked at this progress, so its unlock text and title show.
		Tap("UI Root/Story Mode/Swipe Area/Wheel/Chapter 4");
		Assert.Equal(4, SRC_LevelSectionLoadLevel.selectedChapter);
		Wait(2f);
		Assert.InRange(Angle(4), 314f, 316f);
		Assert.Equal(Localization.Localize("LevelSelection_Unlock_Ch4"), Text("UI Root/Story Mode/Unlock Text"));
		Assert.Equal(Localization.Localize("LevelSelection_Unlock_Title"), Text("UI Root/Story Mode/Unlock Title"));

		// Turned back, the button that reaches the 0 degree slot from above has the centre look.
		Tap("UI Root/Story Mode/Swipe Area/Wheel/Chapter 1");
		Wait(2f);
		Assert.InRange(Angle(1), 314f, 316f);
		Assert.True(HostApp.Find("UI Root/Story Mode/Swipe Area/Wheel/Chapter 2/States/Centre").activeSelf);
		Assert.False(HostApp.Find("UI Root/Story Mode/Swipe Area/Wheel/Chapter 2/States/Side").activeSelf);

		// A tap while the wheel turns is ignored: it stops at the first chapter tapped.
		Tap("UI Root/Story Mode/Swipe Area/Wheel/Chapter 5");
		Tap("UI Root/Story Mode/Swipe Area/Wheel/Chapter 2");
		Wait(3f);
		Assert.InRange(Angle(5), 314f, 316f);
		Assert.Equal(5, SRC_LevelSectionLoadLevel.selectedChapter);
	}

	[Fact]
	public void LevelBrief_PressSetsMissionBriefAndChapterTitle()
	{
		OpenStory(ELevels.eChapter1Level2, ERangerRanks.eRecruit);
		// Pressing a mission's Normal face selects it, sets its briefing and keeps the chapter
		// title. Only one button shows Selected.
		Tap(MISSIONS + "02 Button Lvl/Normal");
		Assert.Equal(Localization.Localize("LevelSelection_Box_Briefing_12"), Text("UI Root/Story Mode/Briefing"));
		Assert.Equal(Localization.Localize("LevelSelection_Chapter_Title_1"), Text("UI Root/Story Mode/Chapter Title"));
		Assert.True(HostApp.Find(MISSIONS + "02 Button Lvl/Selected").activeSelf);
		Assert.False(HostApp.Find(MISSIONS + "03 Button Lvl/Selected").activeSelf);
	}

	[Fact]
	public void LoadLevel_MissionLoadsThroughLoading()
	{
		OpenStory(ELevels.eChapter3Level1, ERangerRanks.eRanger1);
		// The first tap selects the mission and the second tap, on its Selected face, loads it.
		// LastLevelPlayed and CurrentScene are set, the loading scene opens, and a Level_Play
		// event names the chapter and mission.
		Tap(MISSIONS + "01 Button Lvl/Normal");
		Tap(MISSIONS + "01 Button Lvl/Selected");
		Assert.Equal(ELevels.eChapter3Level1, Profile.LastLevelPlayed);
		Assert.Equal("Nova_Tangredi_L1", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.True(LastEvent("Level_Play", "C_3_Mission_1"));
	}

	[Fact]
	public void LoadLevel_BonusMissionNeedsItsNaviBand()
	{
		// 8000 credits fall short of the 10000 price, so the credit button is off. 40 gems cover
		// the 30-gem price, so bHasGems is set.
		OpenStory(ELevels.eChapter3Level1, ERangerRanks.eRanger1, 8000, 40);
		Tap(MISSIONS + "04 Button Lvl/Normal");
		Tap(MISSIONS + "04 Button Lvl/Selected");
		Assert.True(HostApp.Find(POPUP.TrimEnd('/')).activeSelf);
		Assert.Equal("10000", Text(POPUP + "Button Credits/Price"));
		Assert.Equal("30", Text(POPUP + "Button Jewels/Price"));
		Assert.Equal(Localization.Localize("StoreItem_Unlo_NaviBandLvl3_Title"), Text(POPUP + "Chapter Name"));
		Assert.False(HostApp.Find(POPUP + "Button Credits").GetComponent<BoxCollider>().enabled);
		Assert.True(SRC_PopUpMarathonUnlocked.Instance.bHasGems);
		Assert.True(LastEvent("Level_Play", "C_3_Mission_4"));

		Tap(POPUP + "Close");
		// Once NaviBandLvl3 is owned, the same tap loads the bonus level straight through loading.
		Profile.SetUnlockAmount(Unlock.EType.NaviBandLvl3, 1);
		Tap(MISSIONS + "04 Button Lvl/Selected");
		Assert.Equal(ELevels.eChapter3Level4, Profile.LastLevelPlayed);
		Assert.Equal("Nova_Tangredi_LBonus1", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void UnlockPopUp_TooFewJewelsOpensTheStoresCantBuyPopUp()
	{
		// 5 gems are below the 30-gem price, so the jewel button opens the store's out-of-gems
		// popup instead of buying.
		OpenStory(ELevels.eChapter3Level1, ERangerRanks.eRanger1, 0, 5);
		Tap(MISSIONS + "04 Button Lvl/Normal");
		Tap(MISSIONS + "04 Button Lvl/Selected");
		Tap(POPUP + "Button Jewels");
		Assert.False(HostApp.Find("UI Root/Story Mode").activeSelf);
		Assert.True(HostApp.Find("UI Root/Store/PopUp Purchase").activeInHierarchy);
		Assert.Equal(SRC_PopUpPurchase.EType.OutOfGems, SRC_PopUpPurchase.Instance.MsgType);

		// Cancel returns to the story screen and closes the store. NoGemsMarathonGUI stays 0 after
		// either answer.
		Tap("UI Root/Store/PopUp Purchase/Cancel");
		Assert.True(HostApp.Find("UI Root/Story Mode").activeSelf);
		Assert.False(HostApp.Find("UI Root/Store").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("NoGemsMarathonGUI"));

		Tap(MISSIONS + "04 Button Lvl/Selected");
		Tap(POPUP + "Button Jewels");
		// OK instead opens the gem packs panel.
		Tap("UI Root/Store/PopUp Purchase/OK");
		Assert.True(HostApp.Find("UI Root/Store/GemsPacks").activeSelf);
		Assert.False(HostApp.Find("UI Root/Store/Consumables").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("NoGemsMarathonGUI"));
	}

	[Fact]
	public void UnlockPopUp_StoryCallerBuysAndLoadsTheBonusLevel()
	{
		// In chapter 2 the bonus mission needs NaviBandLvl2. 8000 credits minus its 7500 price
		// leaves 500, and the bonus level loads right after the purchase.
		OpenStory(ELevels.eChapter2Level1, ERangerRanks.eCadet, 8000, 0);
		Tap(MISSIONS + "04 Button Lvl/Normal");
		Tap(MISSIONS + "04 Button Lvl/Selected");
		Tap(POPUP + "Button Credits");
		Assert.Equal(500f, Profile.CreditsAmount);
		Assert.Equal(1, Profile.GetUnlockAmount(Unlock.EType.NaviBandLvl2));
		Assert.Equal(ELevels.eChapter2Level4, Profile.LastLevelPlayed);
		Assert.Equal("NovaPrime_City_LBonus1", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void Marathon_LockedButtonSellsItsChapter_OwnedButtonLoadsIt()
	{
		// 40 gems buy the level 2 marathon chapter for 30, leaving 10. Only that button unlocks,
		// and level 3 stays locked.
		OpenMenu(ELevels.eChapter1Level1, ERangerRanks.eRecruit, 0, 40);
		Tap("UI Root/Main Menu/Marathon Button");
		Tap("UI Root/Endless Mode/Marathon Lvl 2");
		Assert.Equal(Localization.Localize("StoreItem_Unlo_MarathonLvl2_Title"), Text(POPUP + "Chapter Name"));
		Assert.Equal(30f, SRC_PopUpMarathonUnlocked.Instance.GetGemPrice());
		Tap(POPUP + "Button Jewels");
		Assert.Equal(10f, Profile.JewelsAmount);
		Assert.Equal(1, Profile.GetUnlockAmount(Unlock.EType.MarathonLvl2));
		Assert.False(HostApp.Find("UI Root/Endless Mode/Marathon Lvl 2/Locked").activeSelf);
		Assert.True(HostApp.Find("UI Root/Endless Mode/Marathon Lvl 3/Locked").activeSelf);

		Tap("UI Root/Endless Mode/Marathon Lvl 2");
		Assert.Equal(ELevels.eMarathonChapter2, Profile.LastLevelPlayed);
		Assert.Equal("Nova Prime_City", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void Marathon_MainMenuRefreshesTheButtons()
	{
		// This unlock is set before the menu loads, so the buttons show it from the start. The
		// later unlock only shows once UpdateRangerInfo runs.
		Profile.SetUnlockAmount(Unlock.EType.MarathonLvl4, 1);
		OpenMenu(ELevels.eNoLevel, ERangerRanks.eRecruit);
		Assert.False(HostApp.Find("UI Root/Endless Mode/Marathon Lvl 4/Locked").activeSelf);
		Assert.True(HostApp.Find("UI Root/Endless Mode/Marathon Lvl 1/Locked").activeSelf);

		Profile.SetUnlockAmount(Unlock.EType.MarathonLvl1, 1);
		SRC_MainMenu.Instance.UpdateRangerInfo();
		Assert.False(HostApp.Find("UI Root/Endless Mode/Marathon Lvl 1/Locked").activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Marathon_EndlessModeLoadsAllEnvironments_SDDeviceOneEnvironment(bool bSD)
	{
		OpenMenu(ELevels.eChapter1Level1, ERangerRanks.eRecruit);
		// IsSD is set after the menu opens but before Play is tapped, when the marathon scene is
		// chosen.
		Engine.IsSD = bSD;
		Tap("UI Root/Main Menu/Marathon Button");
		Tap("UI Root/Endless Mode/Play");
		Assert.Equal(ELevels.eMarathonChapter1, Profile.LastLevelPlayed);
		string strLevel = PlayerPrefs.GetString("CurrentScene");
		// On an SD device the scene is one of Scenes.MarathonLevels past index 0, not the
		// all-environments scene. Otherwise the scene is Endless_AllEnv.
		Assert.Equal(bSD, strLevel != "Endless_AllEnv" && System.Array.IndexOf(Scenes.MarathonLevels, strLevel) > 0);
		Assert.Equal(!bSD, strLevel == "Endless_AllEnv");
		Assert.True(LastEvent("Marathon_Play", "Chapter_1"));
	}

	[Fact]
	public void UnlockPopUp_CloseSendsTheMarathonUnlockEvent()
	{
		OpenMenu(ELevels.eChapter1Level1, ERangerRanks.eRecruit);
		Tap("UI Root/Main Menu/Marathon Button");
		Tap("UI Root/Endless Mode/Marathon Lvl 3");
		// Closing the popup without buying sends Play_Chapter with the chapter's _Unlock_No data.
		Tap(POPUP + "Close");
		Assert.False(HostApp.Find(POPUP.TrimEnd('/')).activeSelf);
		Assert.True(LastEvent("Play_Chapter", "M_Chapter_3_Unlock_No"));
	}
}
