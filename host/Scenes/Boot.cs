/*
 * Fills in the scene-building hooks of the partial Scenes class for the splash, loading and menu
 * scenes. No scene files are loaded: each hook makes GameObjects with helpers such as Obj, Hidden
 * and Button, attaches the game's components with Add and sets their fields to one another
 * directly. Assets and prefabs the components later fetch by path are registered with Engine
 * first, prefabs through a builder callback. BuildMainMenu gets a MenuParts whose SRC_MainMenu
 * already holds the panels, and wires buttons to the panel they show and the one they hide.
 * Helpers at the end build menu buttons, popups and daily supply entries.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The splash and loading scenes, and the menu's main part: main menu, ranger creation, Ranger HQ, configuration, daily features, cheats and popups.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// One array serves both SRC_Language and the language popup's items, so both list the same
		/// languages in the same order.
		/// </summary>
		static readonly string[] BootLanguages = { "English", "Spanish", "French", "German", "Italian", "Japanese" };

		static partial void BuildSplash()
		{
			// Registered as named clips so that loads by these paths find an asset.
			Engine.RegisterResource("Audio/MenuMusic", new AudioClip { name = "MenuMusic" });
			Engine.RegisterResource("Audio/ePlayerPlayFootStep", new AudioClip { name = "ePlayerPlayFootStep" });
			GameObject splash = Obj("Splash");
			Add<SplashScreen>(splash);
			Click("Play", splash, EUIButtonFunctions.LoadLevelWithoutLoading, "menu");
			Add<RalletecMobileAnalyticsInitialize>(Obj("RalletecMobileAnalytics")).m_GooglePlayGameId = "runner-googleplay";
			// Both objects are created only while no StoreManager exists, so building the splash
			// again adds no second one.
			if (Object.FindObjectOfType(typeof(StoreManager)) == null)
			{
				Add<StoreManager>(Obj("StoreManager"));
				Add<FlurryHandler>(Obj("Flurry")).m_apiKeyAndroid = "flurry-android-key";
			}
			Add<CharBoostScripts>(Obj("ChartBoost"));

			// The reference atlases the widgets use, each handed over to its SD or HD atlas at start.
			List<UIAtlas> atlases = new List<UIAtlas>();
			// Each atlas name gives one reference atlas on a new prefab, plus SD and HD prefabs
			// under GUI/Atlas that are registered for loading by path.
			foreach (string strAtlas in new[] { "Menu", "HUD" })
			{
				atlases.Add(Add<UIAtlas>(Engine.NewPrefab(strAtlas)));
				Prefab("GUI/Atlas/" + strAtlas + "_SD", go => Add<UIAtlas>(go));
				Prefab("GUI/Atlas/" + strAtlas + "_HD", go => Add<UIAtlas>(go));
			}
			// _referenceAtlases is private, so reflection sets it on the new ResolutionSwitching,
			// with Menu first and HUD second. If the field is renamed, GetField returns null and
			// this line throws.
			typeof(ResolutionSwitching).GetField("_referenceAtlases", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Add<ResolutionSwitching>(Obj("ResolutionSwitching")), atlases);
		}

		static partial void BuildLoading()
		{
			// Backgrounds loadingBg_0 to loadingBg_2, as empty prefabs.
			for (int i = 0; i < 3; i++)
			{
				Prefab("GUI/LoadingBG/loadingBg_" + i);
			}
			GameObject root = Obj("Loading");
			Loc("loadingTipText", root);
			Add<SCR_Loading>(root);
		}

		static partial void BuildMainMenu(MenuParts parts)
		{
			SRC_MainMenu mm = parts.MainMenu;
			GameObject root = parts.UIRoot, main = mm.mainMenu;

			// The card starts hidden. SRC_ShowAndHide_Start is told to show the card and hide the
			// create hint.
			GameObject card = Hidden("Ranger Card", main);
			mm.nickNameLabel = Label("Nickname", card);
			mm.rankLabel = Loc("Rank", card);
			GameObject hint = Loc("Create Hint", main, "MainMenu_CreateRanger").gameObject;
			SRC_ShowAndHide_Start showStart = Add<SRC_ShowAndHide_Start>(main);
			showStart.ShowItems = new GameObject[] { card };
			showStart.HideItems = new GameObject[] { hint };
			Add<SRC_ShowLetter>(main).letterCypher = Hidden("Letter", main);

			// Profile and No Ranger are siblings under Ranger, and the Male and Female skins sit
			// beneath Profile.
			SRC_CheckProfile check = Add<SRC_CheckProfile>(Obj("Ranger", main));
			check.profile = Obj("Profile", check.gameObject);
			check.skinMale = Obj("Male", check.profile);
			check.skinFemale = Obj("Female", check.profile);
			check.noProfile = Obj("No Ranger", check.gameObject);

			GameObject career = Button("Career Button", main);
			// Only the target scale is set: 10 percent larger in x and y, depth unchanged.
			Add<TweenScale>(career).to = new Vector3(1.1f, 1.1f, 1f);
			SRC_RangerProfile rangerProfile = Add<SRC_RangerProfile>(career);
			// The career button learns the ranger creation, story and main panels.
			rangerProfile.CreateRanger = mm.charSelection;
			rangerProfile.LevelSelection = mm.storyMode;
			rangerProfile.MainMenu = main;
			rangerProfile.glow = Obj("Glow", career);

			mm.endlessModePanel = Button("Marathon Button", main);
			// The Marathon button swaps the main panel for the endless panel, and the Back inside
			// it swaps them back.
			ShowHide(mm.endlessModePanel, mm.endlessMode, main);
			// Play inside the endless panel shows and hides nothing, since MenuButton turns the
			// nulls into empty arrays.
			MenuButton("Play", mm.endlessMode, UIMainMenuButton.EType.EndlessMode, null, null);
			ShowHide(Button("Back", mm.endlessMode), main, mm.endlessMode);
			mm.rangerHQPanel = MenuButton("RangerHQ Button", main, UIMainMenuButton.EType.RangerHQ, mm.rangerHQ, main);
			mm.storePanel = MenuButton("Store Button", main, UIMainMenuButton.EType.Store, mm.store, main);
			// The store placement's ad requester lives inside the store panel, and the store
			// button gets its GameObject.
			PlayHaven.PlayHavenContentRequester storeAd = Add<PlayHaven.PlayHavenContentRequester>(Obj("Store Ad", mm.store));
			storeAd.placement = "store";
			mm.storePanel.GetComponent<UIMainMenuButton>().m_playHavenAd = storeAd.gameObject;
			mm.m_StoreDiscountNotification = Obj("Store Discount", mm.storePanel);
			Label("Count", mm.m_StoreDiscountNotification);
			mm.gameCenterBtn = MenuButton("GameCenter Button", main, UIMainMenuButton.EType.GameCenter, mm.facebook, main);
			// The buttons SRC_MainMenu greys out when locked.
			foreach (GameObject panel in new[] { mm.endlessModePanel, mm.rangerHQPanel, mm.storePanel })
			{
				Add<UISprite>(panel);
				Add<UIButton>(panel);
			}
			// Quit with an empty argument.
			mm.exitGameBtn = Click("Exit Button", main, EUIButtonFunctions.Quit, "");
			ShowHide(Button("Configuration Button", main), mm.configuration, main);

			SRC_MoreGames moreGames = Add<SRC_MoreGames>(Button("More Games Button", main));
			moreGames.MoreGamesNotification = Obj("Badge", moreGames.gameObject);
			Label("Count", moreGames.MoreGamesNotification);

			GameObject notifications = Obj("Notifications", main);
			Animation anim = Add<Animation>(notifications);
			// One 0.5 s clip, registered under its own name; the notifications button gets this
			// Animation.
			anim.AddClip(new AnimationClip { name = "Notifications", length = 0.5f }, "Notifications");
			Add<SRC_NotificationsButton>(Button("Notifications Button", main)).anim = anim;
			SRC_DailyChallenges_ShowMenu daily = Add<SRC_DailyChallenges_ShowMenu>(notifications);
			daily.dailyChallenge = Label("Daily Challenge", notifications);
			// Marks this instance as the main menu's; the Ranger HQ instance below leaves the flag
			// at its default false.
			daily.mainMenu = true;

			// Ranger creation.
			Add<HudCharacterSelection>(mm.charSelection);
			// One button each for male, female and accept, named after and typed by its enum
			// value.
			foreach (UICharacterSelectionElement.EType eType in new[] { UICharacterSelectionElement.EType.MaleSex, UICharacterSelectionElement.EType.FemaleSex, UICharacterSelectionElement.EType.AcceptButton })
			{
				Add<UICharacterSelectionElement>(Button(eType.ToString(), mm.charSelection)).m_Type = eType;
			}

			// Ranger HQ.
			HudRangerHQ hq = Add<HudRangerHQ>(mm.rangerHQ);
			hq.m_NameLabel = Label("Name", mm.rangerHQ);
			hq.m_RankLabel = Loc("Rank", mm.rangerHQ);
			hq.m_CreditsLabel = Label("Credits", mm.rangerHQ);
			hq.m_DistanceLabel = Label("Distance", mm.rangerHQ);
			hq.m_TimeLabel = Label("Time", mm.rangerHQ);
			// Delete reads the ranger's name from the HQ's own name label.
			Add<SRC_RangerProfileDeleted>(Button("Delete", mm.rangerHQ)).playerName = hq.m_NameLabel;
			SRC_DailyChallenges_ShowMenu ongoing = Add<SRC_DailyChallenges_ShowMenu>(mm.rangerHQ);
			ongoing.dailyChallenge = Label("Daily Challenge", mm.rangerHQ);
			ShowHide(Button("Back", mm.rangerHQ), main, mm.rangerHQ);

			// Configuration: language, fonts, links and the cheats panel.
			GameObject config = mm.configuration;
			SwitchFont switchFont = Add<SwitchFont>(config);
			// The main regular and bold fonts go into SwitchFont's lists. The Play and Cine fonts
			// are only registered as prefabs under GUI/Font, to be loaded by path.
			switchFont._fonts.Add(Add<UIFont>(Engine.NewPrefab("FNT_Main")));
			switchFont._fontsBold.Add(Add<UIFont>(Engine.NewPrefab("FNT_MainBold")));
			foreach (string strFont in new[] { "FNT_Play", "FNT_PlayBold", "FNT_Cine", "FNT_CineBold" })
			{
				Prefab("GUI/Font/" + strFont, go => Add<UIFont>(go));
			}
			// Both materials are made with a null shader. Their prefab paths are registered below
			// as 1x1 textures, so loading by those paths finds an asset.
			switchFont.m_LatinMaterial = new Material((Shader)null);
			switchFont.m_Latin_material_prefab_path = "GUI/Font/FNT_Play_Texture";
			switchFont.m_JapaneseMaterial = new Material((Shader)null);
			switchFont.m_Japanese_material_prefab_path = "GUI/Font/FNT_Cine_Texture";
			Engine.RegisterResource(switchFont.m_Latin_material_prefab_path, new Texture2D(1, 1));
			Engine.RegisterResource(switchFont.m_Japanese_material_prefab_path, new Texture2D(1, 1));
			Add<SRC_Language>(config).languages = BootLanguages;
			GameObject language = Button("Language", config);
			UIPopupList popup = Add<UIPopupList>(language);
			popup.items.AddRange(BootLanguages);
			SRC_ChangeLanguage change = Add<SRC_ChangeLanguage>(language);
			// This label is both SRC_ChangeLanguage's lang and the popup's text label, so a chosen
			// language shows on it.
			change.lang = Label("Label", language);
			popup.textLabel = change.lang;
			change.popup = popup;
			change.switchFont = switchFont;
			Add<SRC_GoToWebsiteLink>(Button("Website", config)).url = "https://www.example.com/";
			Click("Help", config, EUIButtonFunctions.PlayHaven, "help");
			Click("Restart", config, EUIButtonFunctions.LoadLevelWithoutLoading, "menu");
			// Back runs SaveFlush and also swaps the configuration panel for the main panel.
			ShowHide(Click("Back", config, EUIButtonFunctions.SaveFlush, ""), main, config);
			GameObject cheatPanel = Obj("Cheat Panel", config);
			// One button per UICheatButton.EType value, named after the enum name without its
			// first character; two values differing only in that character would get the same
			// name.
			System.Array cheats = System.Enum.GetValues(typeof(UICheatButton.EType));
			GameObject[] cheatButtons = new GameObject[cheats.Length];
			for (int i = 0; i < cheats.Length; i++)
			{
				UICheatButton.EType eCheat = (UICheatButton.EType)cheats.GetValue(i);
				cheatButtons[i] = Button(eCheat.ToString().Substring(1), cheatPanel);
				Add<UICheatButton>(cheatButtons[i]).m_Type = eCheat;
			}
			// The Cheats button shows every cheat button and hides nothing. It gets the same
			// array, not a copy.
			SRC_ShowAndHide showCheats = Add<SRC_ShowAndHide>(Button("Cheats", config));
			showCheats.ShowItems = cheatButtons;
			showCheats.HideItems = new GameObject[0];

			// Managers and popups.
			Add<DailyChallengesManager>(Obj("DailyChallengesManager", root));
			Add<CheatsManager>(Obj("CheatsManager", root));
			// ShopPopUps fills the main menu's server-down and waiting popup fields through out
			// parameters.
			ShopPopUps(root, out mm.m_PopUpServerDown, out mm.m_PopUpWaiting);

			FreeDailySupplyManager supplies = Add<FreeDailySupplyManager>(Obj("FreeDailySupplyManager", root));
			// Quantity, then chance: SmallCreditPack gives quantity 250 at chance 40. The five
			// chances, 40 + 10 + 10 + 25 + 15, add up to 100.
			Supply(supplies, FreeDailySupply.EType.SmallCreditPack, 250, 40, "icon_credits_small");
			Supply(supplies, FreeDailySupply.EType.BigCreditPack, 1000, 10, "icon_credits_big");
			Supply(supplies, FreeDailySupply.EType.JewelPack, 2, 10, "icon_jewels");
			Supply(supplies, FreeDailySupply.EType.HealthGel, 1, 25, "icon_healthgel");
			Supply(supplies, FreeDailySupply.EType.SecondChance, 1, 15, "icon_secondchance");
			supplies.m_PopUpCrates = PopUp("PopUp Crates", root);
			SRC_PopUpCrates crates = Add<SRC_PopUpCrates>(supplies.m_PopUpCrates);
			// Crates are named Crate1 upward, one per m_NumberOfSupplies. The three arrays share
			// that length, so index i in each belongs to crate i + 1.
			int iCrates = supplies.m_NumberOfSupplies;
			crates.m_ItemSprites = new UISprite[iCrates];
			crates.m_QuantityLabels = new UILabel[iCrates];
			crates.m_NameLabels = new UILocalize[iCrates];
			for (int i = 0; i < iCrates; i++)
			{
				GameObject crate = Obj("Crate" + (i + 1), supplies.m_PopUpCrates);
				crates.m_ItemSprites[i] = Add<UISprite>(Obj("Icon", crate));
				crates.m_QuantityLabels[i] = Label("Quantity", crate);
				crates.m_NameLabels[i] = Loc("Name", crate);
			}
		}

		/// <summary>
		/// A null show or hide becomes an empty array, so the button never holds a null item list.
		/// </summary>
		static GameObject MenuButton(string strName, GameObject parent, UIMainMenuButton.EType eType, GameObject show, GameObject hide)
		{
			UIMainMenuButton button = Add<UIMainMenuButton>(Button(strName, parent));
			button.m_eType = eType;
			button.ShowItems = show != null ? new GameObject[] { show } : new GameObject[0];
			button.HideItems = hide != null ? new GameObject[] { hide } : new GameObject[0];
			return button.gameObject;
		}

		static GameObject PopUp(string strName, GameObject parent)
		{
			// A popup starts hidden, and its OK button's Close action is given the popup's own
			// name.
			GameObject popUp = Hidden(strName, parent);
			Click("OK", popUp, EUIButtonFunctions.Close, strName);
			return popUp;
		}

		static void Supply(FreeDailySupplyManager manager, FreeDailySupply.EType eType, int iQuantity, int iChance, string strIcon)
		{
			// Each supply object is named after its type and gets the key "FreeDailySupply_" plus
			// the type name, for example FreeDailySupply_JewelPack.
			FreeDailySupply supply = Add<FreeDailySupply>(Obj(eType.ToString(), manager.gameObject));
			supply.m_eType = eType;
			supply.m_Quantity = iQuantity;
			supply.m_Chance = iChance;
			supply.m_SpriteIconName = strIcon;
			supply.m_LocalizerKey = "FreeDailySupply_" + eType;
		}
	}
}
