/*
 * Drives the splash, loading and menu scenes through the host and checks what they show and store.
 * Each test starts the host on the base class's prefs file, may save a ranger profile with Ranger,
 * then loads scenes with Menu or HostApp.Load, taps UI objects and asserts on GameObject activity,
 * labels, PlayerPrefs and the analytics events kept in RalletecMobileAnalyticsManager.SentEvents.
 * The profile, PlayerPrefs and the manager singletons carry over between scene loads, so order
 * matters: anything the menu should see must be saved before Menu, because the splash scene
 * reloads the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using PlayHaven;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, loading and main menu jobs, on the scenes as the host builds them.
/// </summary>
public class BootMenuJobsTests : EngineTest
{
	public BootMenuJobsTests()
	{
		// Every test runs against the prefs file at m_strPrefsPath, which the last test reads back
		// to prove that the save is written there.
		HostApp.Start(m_strPrefsPath, false);
	}

	/// <summary>
	/// Saving is the point: the splash reloads the profile from the save, so unsaved fields are
	/// lost. bReturning sets IsUserNotFirstTime, which decides whether the menu opens on Main Menu
	/// or on Character Selection; eNone gives the menu's No Ranger state.
	/// </summary>
	private static void Ranger(bool bReturning, ERangerSex eSex = ERangerSex.eMale)
	{
		Profile.Sex = eSex;
		Profile.Name = "Kade";
		Profile.IsUserNotFirstTime = bReturning;
		SaveGameManager.Instance.Save();
	}

	private static void Menu()
	{
		// Splash comes first because it loads the save and starts the music and analytics that the
		// menu expects.
		HostApp.Load("splash");
		HostApp.Load("menu");
		Frames(1);
	}

	private static GameObject Go(string strPath)
	{
		// Every UI path in these tests is relative to the menu's UI Root.
		return HostApp.Find("UI Root/" + strPath);
	}

	private static bool Sent(string strName, string strData)
	{
		// Each recorded event is a pair of strings, name then data, and both must match, e.g.
		// Sent("Main_Menu", "Career").
		return RalletecMobileAnalyticsManager.SentEvents.Any(e => e[0] == strName && e[1] == strData);
	}

	[Fact]
	public void SplashLoadsTheSavePlaysMusicAndSpaceClearsPrefs()
	{
		Ranger(true);
		// The name is changed without saving, so seeing Kade again below proves that the splash
		// loaded the save.
		Profile.Name = "Unsaved";
		Engine.IsSD = true;
		HostApp.Load("splash");
		Frames(1);
		Assert.Equal("Kade", Profile.Name);
		// On an SD device the reference atlases hand over to their SD atlases.
		object atlases = typeof(ResolutionSwitching).GetField("_referenceAtlases", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HostApp.Find("ResolutionSwitching").GetComponent<ResolutionSwitching>());
		Assert.Equal(new[] { "Menu_SD", "HUD_SD" }, ((List<UIAtlas>)atlases).Select(a => a.replacement.name));
		Assert.True(MenuMusic.Instance.GetComponent<AudioSource>().isPlaying);
		Assert.True(FlurryAndroid.SessionActive);
		Assert.True(Sent("Game_Launch", "Game_Launch"));

		Engine.SetKey(KeyCode.Space, true);
		Frames(1);
		// Holding Space in the splash wipes the saved profile key from PlayerPrefs.
		Assert.False(PlayerPrefs.HasKey("PlayerProfile"));

		// The count is taken before Menu so that the check below can show the menu reuses the
		// splash's analytics session instead of starting a second one.
		int iSessions = FlurryAndroid.SessionsStarted;
		Menu();
		Assert.True(FlurryAndroid.SessionActive && FlurryAndroid.SessionsStarted == iSessions);
		((Component)UnityEngine.Object.FindObjectOfType(typeof(FlurryHandler))).gameObject.SetActive(false);
		Assert.False(FlurryAndroid.SessionActive);
	}

	[Fact]
	public void AnalyticsStartOnlyWithAGooglePlayId()
	{
		HostApp.Load("splash");
		Frames(1);
		Assert.True(Sent("firstLaunch", "firstLaunch"));

		Engine.Reset();
		// The events from the first load are cleared so that the empty check sees only what the
		// initializer without an ID sends.
		RalletecMobileAnalyticsManager.SentEvents.Clear();
		Make<RalletecMobileAnalyticsInitialize>("NoId");
		Frames(1);
		Assert.Empty(RalletecMobileAnalyticsManager.SentEvents);
	}

	[Fact]
	public void LoadingShowsABackgroundAndTipThenTheTutorialTally()
	{
		PlayerPrefs.SetString("LoadingFromLevel", "yes");
		Application.LoadLevel("loading");
		Frames(1);
		GameObject root = GameObject.Find("Loading");
		string strKey = root.transform.FindChild("loadingTipText").GetComponent<UILocalize>().key;
		// The tip key has the form Loading_N, and the background is picked by N modulo 3: tip
		// Loading_7 must come with loadingBg_1(Clone).
		int iIndex = int.Parse(strKey.Substring("Loading_".Length));
		Assert.NotNull(root.transform.FindChild("loadingBg_" + iIndex % 3 + "(Clone)"));

		// With no ranger saved, loading goes to the tutorial tally, sets LoadingFromLevel back to
		// no and creates the profile.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "tally_tutorial", 30));
		Assert.Equal("no", PlayerPrefs.GetString("LoadingFromLevel"));
		Assert.True(SaveGameManager.Instance.DoesProfileExist());
	}

	[Fact]
	public void LoadingGoesToTallyMenuOrTheCurrentScene()
	{
		PlayerPrefs.SetString("LoadingFromLevel", "yes");
		Ranger(true);
		HostApp.Load("loading");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "tally", 30));

		// FromTally 1 sends loading to the menu instead of the tally.
		PlayerPrefs.SetInt("FromTally", 1);
		HostApp.Load("loading");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "menu", 30));

		// LoadingFromLevel is not set to yes again here, and FromTally is 0, so no route applies
		// and loading only logs an error.
		PlayerPrefs.SetInt("FromTally", 0);
		string strLog = CaptureLog(() => { HostApp.Load("loading"); Frames(2); });
		Assert.Contains("There is no level selected!", strLog);
	}

	[Fact]
	public void FirstTimeUserSeesRangerCreationWithRangerEntriesDisabled()
	{
		// No Ranger call, so no profile exists and the menu treats the user as new.
		Menu();
		Assert.True(Go("Character Selection").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
		Assert.False(Go("Main Menu/RangerHQ Button").GetComponent<BoxCollider>().enabled);
		Assert.False(Go("Main Menu/Marathon Button").GetComponent<BoxCollider>().enabled);
		Assert.True(Go("Main Menu/Store Button").GetComponent<BoxCollider>().enabled);
		Assert.False(Profile.IsFTUEStoreEnable);
	}

	[Fact]
	public void ReturningRangerSeesTheMainMenuAndDailyFeatures()
	{
		Ranger(true);
		Profile.Rank = ERangerRanks.eSergeant;
		SaveGameManager.Instance.Save();
		Menu();
		Assert.True(Go("Main Menu").activeSelf);
		Assert.False(Go("Character Selection").activeSelf);
		Assert.Equal("Kade", Go("Main Menu/Ranger Card/Nickname").GetComponent<UILabel>().text);
		Assert.Equal("Avatar_Title_Rank_Sergeant", Go("Main Menu/Ranger Card/Rank").GetComponent<UILocalize>().key);
		Assert.True(Go("Main Menu/Marathon Button").GetComponent<BoxCollider>().enabled);
		StoreManager store = StoreManager.Instance;
		// The badge count is the total of discounted items over every store element type, so the
		// check needs at least one discount somewhere.
		int iDiscounts = Enum.GetValues(typeof(EStoreElementType)).Cast<EStoreElementType>().Sum(e => store.GetItemsOnDiscount(e));
		Assert.True(iDiscounts > 0);
		Assert.Equal(iDiscounts.ToString(), Go("Main Menu/Store Button/Store Discount/Count").GetComponent<UILabel>().text);
		Assert.NotNull(SRC_MainMenu.Instance.SoundFXCookeryBook);
		Assert.True(Profile.IsFTUEStoreEnable);

		// The daily dates are checked only after a wait of 3.5, so they are set some time after
		// the menu opens rather than on load.
		Wait(3.5f);
		DateTime today = DateTimeManager.Instance.CurrentDate.Date;
		Assert.Equal(today, Profile.DailyChallengeDate.Date);
		Assert.Equal(today, Profile.LastPlayingDate.Date);
	}

	[Fact]
	public void StoreTutorialStartsWhenAffordableElseIsMarkedDone()
	{
		Ranger(true);
		Profile.IsFTUEStoreEnable = true;
		SaveGameManager.Instance.Save();
		// With the starting credits the first store tutorial can't be afforded, so it is marked
		// done and FTUEStore is set to 99.
		PlayerPrefs.SetInt("FTUEStore", (int)EFTUEStoreType.eFTUEStore1);
		Menu();
		Assert.True(Profile.IsFTUEStore1Done);
		Assert.Equal(99, PlayerPrefs.GetInt("FTUEStore"));

		// With 5000 credits the second tutorial can be afforded, and the store opens after a short
		// delay instead of being skipped.
		Profile.CreditsAmount = 5000;
		SaveGameManager.Instance.Save();
		PlayerPrefs.SetInt("FTUEStore", (int)EFTUEStoreType.eFTUEStore2);
		Menu();
		Wait(0.6f);
		Assert.True(Go("Store").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
	}

	[Fact]
	public void ComingFromATallyShowsTheStoryScreen()
	{
		Ranger(true);
		PlayerPrefs.SetInt("FromTally", 1);
		Menu();
		Assert.True(Go("Story Mode").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
		// The menu consumes FromTally, setting it back to 0 so that the next menu load shows the
		// main screen.
		Assert.Equal(0, PlayerPrefs.GetInt("FromTally"));
	}

	[Fact]
	public void WaitPopUpShowsAndHides()
	{
		Ranger(true);
		Menu();
		SRC_MainMenu.Instance.ShowWaitPopup();
		Assert.True(SRC_MainMenu.Instance.IsWaitPopUpShown);
		Assert.True(Go("PopUp Waiting").activeSelf);
		SRC_MainMenu.Instance.HideWaitPopup();
		Assert.False(SRC_MainMenu.Instance.IsWaitPopUpShown);
		Assert.False(Go("PopUp Waiting").activeSelf);
	}

	[Fact]
	public void CreatingARangerShowsItInTheMainMenu()
	{
		Menu();
		// Accepting before a sex is picked creates no ranger.
		Tap("UI Root/Character Selection/AcceptButton");
		Assert.False(SaveGameManager.Instance.DoesRangerExist());

		Tap("UI Root/Character Selection/FemaleSex");
		Tap("UI Root/Character Selection/AcceptButton");
		Assert.Equal(ERangerSex.eFemale, Profile.Sex);
		Assert.True(Go("Main Menu").activeSelf);
		Assert.False(Go("Character Selection").activeSelf);
		Frames(1);
		// A ranger created in the menu without a name shows Ranger on the card.
		Assert.Equal("Ranger", Go("Main Menu/Ranger Card/Nickname").GetComponent<UILabel>().text);
		Assert.True(Go("Main Menu/Ranger Card").activeSelf);
		Assert.False(Go("Main Menu/Create Hint").activeSelf);
		Assert.True(Go("Main Menu/Ranger/Profile/Female").activeSelf);
		Assert.False(Go("Main Menu/Ranger/Profile/Male").activeSelf);
		Assert.False(Go("Main Menu/Ranger/No Ranger").activeSelf);
	}

	[Fact]
	public void CareerButtonGlowsAtTheFirstLevelAndOpensCreationOrLevels()
	{
		// A saved ranger with sex eNone is shown as No Ranger; at chapter 1 level 1 the Career
		// button glows and pulses, and Marathon is greyed.
		Ranger(true, ERangerSex.eNone);
		Profile.LastLevelPlayed = ELevels.eChapter1Level1;
		SaveGameManager.Instance.Save();
		Menu();
		Assert.True(Go("Main Menu/Career Button/Glow").activeSelf);
		Assert.True(Go("Main Menu/Career Button").GetComponent<TweenScale>().enabled);
		Assert.True(Go("Main Menu/Letter").activeSelf);
		Assert.True(Go("Main Menu/Ranger/No Ranger").activeSelf);
		Assert.Equal(Color.grey, Go("Main Menu/Marathon Button").GetComponent<UISprite>().color);

		Tap("UI Root/Main Menu/Career Button");
		Assert.True(Go("Character Selection").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
		Assert.True(Sent("Main_Menu", "Career"));

		// Saving a male ranger at chapter 1 level 2 switches the Career button from opening
		// creation to opening the story levels.
		Ranger(true);
		Profile.LastLevelPlayed = ELevels.eChapter1Level2;
		SaveGameManager.Instance.Save();
		Menu();
		Assert.False(Go("Main Menu/Career Button/Glow").activeSelf);
		Tap("UI Root/Main Menu/Career Button");
		Assert.True(Go("Story Mode").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
	}

	[Fact]
	public void RangerHQShowsTheRangerAndDeletingRestartsTheFirstTimeFlow()
	{
		Ranger(true);
		// Time played is in seconds: 3725 is 1 hour, 2 minutes and 5 seconds, shown as 1:02:05.
		Profile.TotalTimePlayed = 3725;
		Profile.CreditsAmount = 40;
		SaveGameManager.Instance.Save();
		Menu();
		Tap("UI Root/Main Menu/RangerHQ Button");
		Assert.True(Go("Ranger HQ").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
		Assert.Equal("Kade", Go("Ranger HQ/Name").GetComponent<UILabel>().text);
		Assert.Equal("1:02:05", Go("Ranger HQ/Time").GetComponent<UILabel>().text);
		Assert.True(Sent("Main_Menu", "Ranger_HQ"));

		Tap("UI Root/Ranger HQ/Delete");
		Assert.False(SaveGameManager.Instance.DoesRangerExist());
		Assert.False(Profile.IsUserNotFirstTime);
		// Deleting the ranger resets the first-time flag but keeps the credits.
		Assert.Equal(40, Profile.CreditsAmount);
		Assert.True(Sent("Ranger_HQ", "Delete_Profile"));
		Frames(1);
		Assert.True(Go("Character Selection").activeSelf);
	}

	[Fact]
	public void MenuButtonsShowTheInterstitialAndGameCenterShowsItsScreen()
	{
		Ranger(true);
		// The interstitial is requested while the menu loads, so the log is captured around Menu
		// itself.
		string strLog = CaptureLog(Menu);
		Assert.Contains("ChartBoost interstitial shown at main_menu", strLog);
		Tap("UI Root/Main Menu/GameCenter Button");
		Assert.True(Go("Facebook").activeSelf);
		Assert.False(Go("Main Menu").activeSelf);
	}

	[Fact]
	public void DailyChallengeTextIsWrittenOnceInTheMainMenuAndAlwaysElsewhere()
	{
		Ranger(true);
		Menu();
		UILabel label = Go("Main Menu/Notifications/Daily Challenge").GetComponent<UILabel>();
		// The expected text is the localized DailyChallenges_0 key plus the challenge type's
		// number (type 3 gives DailyChallenges_03), filled with the value to beat cut to a whole
		// number.
		string strText = string.Format(Localization.Localize("DailyChallenges_0" + (int)DailyChallengesManager.Instance.TodayChallengeType), (int)Profile.GetDailyChallengeValueToBeat(DailyChallengesManager.Instance.TodayChallengeType));
		Assert.Equal(strText, label.text);
		Assert.True(Profile.IsNewDailyChallengeMessageDisplayed());
		// After the label is cleared, a frame passes and it stays empty, which proves the main
		// menu writes the text only once.
		label.text = "";
		Frames(1);
		Assert.Equal("", label.text);

		Tap("UI Root/Main Menu/RangerHQ Button");
		// Ranger HQ writes the same text every time it opens.
		Assert.Equal(strText, Go("Ranger HQ/Daily Challenge").GetComponent<UILabel>().text);
	}

	[Fact]
	public void DailySuppliesAreGrantedAndShownOnceADay()
	{
		Ranger(true);
		Menu();
		// The crates pop-up appears only after a wait, and its labels are filled one frame later.
		Wait(3.5f);
		Assert.True(Go("PopUp Crates").activeSelf);
		Frames(1);
		FreeDailySupplyManager manager = FreeDailySupplyManager.Instance;
		for (int i = 0; i < manager.m_NumberOfSupplies; i++)
		{
			FreeDailySupply supply = manager.GetDailySupply(i);
			// Crates are numbered from 1, so supply i is shown in Crate(i+1).
			Assert.Equal(supply.m_Quantity.ToString(), Go("PopUp Crates/Crate" + (i + 1) + "/Quantity").GetComponent<UILabel>().text);
			Assert.Equal(supply.m_SpriteIconName, Go("PopUp Crates/Crate" + (i + 1) + "/Icon").GetComponent<UISprite>().spriteName);
			Assert.Equal(supply.m_LocalizerKey, Go("PopUp Crates/Crate" + (i + 1) + "/Name").GetComponent<UILocalize>().key);
		}
		// The quantities of all supplies together must equal the credits, jewels, health gels and
		// second chances the profile now holds.
		Assert.Equal(Enumerable.Range(0, manager.m_NumberOfSupplies).Sum(i => manager.GetDailySupply(i).m_Quantity), Profile.CreditsAmount + Profile.JewelsAmount + Profile.GetConsumableAmount(Consumable.EType.HealthGel) + Profile.GetConsumableAmount(Consumable.EType.SecondChance));
		Tap("UI Root/PopUp Crates/OK");
		Assert.False(Go("PopUp Crates").activeSelf);

		Menu();
		// A second menu on the same day shows no crates.
		Wait(3.5f);
		Assert.False(Go("PopUp Crates").activeSelf);
	}

	[Fact]
	public void CheatButtonsAppearOnRequestAndDoTheirCheats()
	{
		Ranger(true);
		Menu();
		Tap("UI Root/Main Menu/Configuration Button");
		// The cheat buttons stay hidden until Cheats is tapped.
		Assert.False(Go("Configuration/Cheat Panel/GodMode").activeSelf);
		Tap("UI Root/Configuration/Cheats");
		Tap("UI Root/Configuration/Cheat Panel/GodMode");
		// GodMode sets the credits to 999999 and the top rank, and the ranger card updates at
		// once.
		Assert.Equal(999999, Profile.CreditsAmount);
		Assert.Equal("Avatar_Title_Rank_PrimeCommander", Go("Main Menu/Ranger Card/Rank").GetComponent<UILocalize>().key);
		Tap("UI Root/Configuration/Cheat Panel/UnlockLevels");
		Assert.True(CheatsManager.Instance.CheatsEnabled);
		Assert.Equal(ELevels.eChapter5Level4, Profile.LastLevelUnlocked);
		Tap("UI Root/Configuration/Cheat Panel/LanguageGerman");
		Assert.Equal("German", Localization.instance.currentLanguage);
		Tap("UI Root/Configuration/Cheat Panel/DeleteProfile");
		Assert.False(SaveGameManager.Instance.DoesRangerExist());
		// Deleting the profile from the cheat panel clears the card's nickname.
		Assert.Equal("", Go("Main Menu/Ranger Card/Nickname").GetComponent<UILabel>().text);
		// The new profile has today's challenge, with its value to beat.
		Tap("UI Root/Configuration/Back");
		Frames(1);
		EDailyChallengeType eType = DailyChallengesManager.Instance.TodayChallengeType;
		Assert.Equal(string.Format(Localization.Localize("DailyChallenges_0" + (int)eType), DailyChallengesManager.Instance.m_afStartValues[(int)eType]), Go("Main Menu/Notifications/Daily Challenge").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ConfigurationTakesTheDeviceLanguageAndSwitchesLanguageAndFonts()
	{
		Engine.SystemLanguage = SystemLanguage.Russian;
		Ranger(true);
		Menu();
		Tap("UI Root/Main Menu/Configuration Button");
		// A Russian device still gets English, so that language is not taken from the device.
		Assert.Equal("English", Localization.instance.currentLanguage);
		Engine.SystemLanguage = SystemLanguage.French;
		Menu();
		Tap("UI Root/Main Menu/Configuration Button");
		Assert.Equal("French", Localization.instance.currentLanguage);
		Assert.Equal("French", Go("Configuration/Language/Label").GetComponent<UILabel>().text);
		SwitchFont fonts = Go("Configuration").GetComponent<SwitchFont>();
		Assert.Equal("FNT_Play", fonts._fonts[0].replacement.name);
		Assert.NotNull(fonts.m_LatinMaterial.mainTexture);

		// Setting the popup's selection applies the language, stores it in the Language pref and
		// swaps the fonts to the Cine set, moving the texture from the Latin material to the
		// Japanese one.
		Go("Configuration/Language").GetComponent<UIPopupList>().selection = "Japanese";
		Assert.Equal("Japanese", Localization.instance.currentLanguage);
		Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
		Assert.Equal("Japanese", Go("Configuration/Language/Label").GetComponent<UILabel>().text);
		Assert.Equal("FNT_Cine", fonts._fonts[0].replacement.name);
		Assert.Equal("FNT_CineBold", fonts._fontsBold[0].replacement.name);
		Assert.NotNull(fonts.m_JapaneseMaterial.mainTexture);
		Assert.Null(fonts.m_LatinMaterial.mainTexture);
	}

	[Fact]
	public void ChosenLanguageAndItsTextsStayAfterARestart()
	{
		Ranger(true);
		Menu();
		Assert.Equal("Recruit", Go("Main Menu/Ranger Card/Rank").GetComponent<UILabel>().text);
		Tap("UI Root/Main Menu/Configuration Button");
		Go("Configuration/Language").GetComponent<UIPopupList>().selection = "French";
		// Stopping and starting the host again stands for a restart of the app; the same prefs
		// file is reused, so the chosen language must come back from it.
		HostApp.Stop();
		HostApp.Start(m_strPrefsPath, false);
		Menu();
		Tap("UI Root/Main Menu/Configuration Button");
		Assert.Equal("French", Go("Configuration/Language").GetComponent<UIPopupList>().selection);
		Tap("UI Root/Configuration/Back");
		// The rank label is in French after leaving the configuration, so the language reloaded
		// after the restart also changes the menu's texts.
		Assert.Equal("Recrue", Go("Main Menu/Ranger Card/Rank").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MoreGamesWebsiteAndNotificationsButtons()
	{
		Ranger(true);
		Menu();
		// The badge is hidden while PlayHaven reports none; once a badge is set, the menu must be
		// loaded again before the count shows.
		Assert.False(Go("Main Menu/More Games Button/Badge").activeSelf);
		PlayHavenManager.instance.Badge = "3";
		Menu();
		Assert.Equal("3", Go("Main Menu/More Games Button/Badge/Count").GetComponent<UILabel>().text);
		Assert.Contains("PlayHaven content request more_games", CaptureLog(() => Tap("UI Root/Main Menu/More Games Button")));
		Assert.True(Sent("Main_Menu", "More_Games"));

		Tap("UI Root/Main Menu/Notifications Button");
		Animation anim = Go("Main Menu/Notifications").GetComponent<Animation>();
		// The first tap plays the Notifications animation forward, and the second plays it
		// backward with a negative speed.
		Assert.True(anim.IsPlaying("Notifications") && anim["Notifications"].speed > 0);
		Tap("UI Root/Main Menu/Notifications Button");
		Assert.True(anim["Notifications"].speed < 0);

		Tap("UI Root/Main Menu/Configuration Button");
		Tap("UI Root/Configuration/Website");
		Assert.Contains("https://www.example.com/", Engine.OpenedURLs);
	}

	[Fact]
	public void ButtonOnClickFunctionsInTheMenu()
	{
		Ranger(true);
		Menu();
		Tap("UI Root/Main Menu/Exit Button");
		// Exit only sets the engine's QuitRequested flag, so the test goes on.
		Assert.True(Engine.QuitRequested);
		Tap("UI Root/Main Menu/Configuration Button");
		Assert.Contains("PlayHaven content request help (overlay)", CaptureLog(() => Tap("UI Root/Configuration/Help")));
		// The name is changed without Save, so finding it in the prefs file proves that Back
		// writes the save.
		Profile.Name = "Flushed";
		Tap("UI Root/Configuration/Back");
		Assert.True(Go("Main Menu").activeSelf);
		Assert.Contains("Flushed", System.IO.File.ReadAllText(m_strPrefsPath));

		Tap("UI Root/Main Menu/Configuration Button");
		Tap("UI Root/Configuration/Restart");
		// Restart needs a frame before the configuration screen hides and the main menu shows.
		Frames(1);
		Assert.False(Go("Configuration").activeSelf);
		Assert.True(Go("Main Menu").activeSelf);
	}
}
