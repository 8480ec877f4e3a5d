/*
 * Builds the run scene and the tally scene, and registers every prefab the track code loads by
 * path. BuildRun calls RegisterTrackPrefabs first, so path pieces, bonuses, light maps and every
 * chunk mesh named in the marathon chunk lists already have a prefab builder when generation asks
 * for them. It then sets the level generator's chunk types from the level name, puts the main
 * camera under the player, and wires the HUD, pause, countdown, second chance, boss battle and
 * tutorial objects to their components. BuildTally builds the results screen, adding a first-time
 * store popup when bTutorial is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The level scenes (track, player, run managers and the in-run HUD) and the tally scenes.
	/// </summary>
	public static partial class Scenes
	{
		static string[] ChunkNames(string strFolder, EChunkType eChunk)
		{
			// Reads a text list named after the chunk type, one name per line, dropping blank
			// lines and surrounding whitespace. "Straight_1\r\n\nEnd" gives Straight_1 and End,
			// and a missing list gives an empty array.
			TextAsset list = Resources.Load(strFolder + "/" + eChunk, typeof(TextAsset)) as TextAsset;
			return list == null ? new string[0] : list.text.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
		}

		/// <summary>
		/// The prefabs LevelGenerator, TerrainPool, PathElement and BonusPool load: blank placeholders.
		/// </summary>
		static void RegisterTrackPrefabs()
		{
			// An enemy is tapped to cut it down: a tap needs a collider.
			GameObject robot = Prefab("Enemies/Robot", go => Add<BoxCollider>(go));
			foreach (string strBonus in new[] { "Coin", "Card", "Gem", "Magnet", "Shield", "Wings" })
			{
				Prefab("Bonus/" + strBonus, go => Add<BonusItem>(go));
			}
			// Far light maps 0 to 3 under both light-map folders, each a 1x1 texture.
			for (int i = 0; i < 4; i++)
			{
				Engine.RegisterResource("LightMaps/LightmapFar-" + i, new Texture2D(1, 1));
				Engine.RegisterResource("LD_LightMaps/LightmapFar-" + i, new Texture2D(1, 1));
			}
			// Every PathType except None gets a _Logic prefab. The lambda captures the foreach
			// variable eType, which C# makes fresh on each pass, so each builder keeps its own
			// type.
			foreach (PathType eType in Enum.GetValues(typeof(PathType)))
			{
				if (eType == PathType.None)
				{
					continue;
				}
				Prefab("_Logic/" + eType, go =>
				{
					PathElement element = Add<PathElement>(go);
					element.m_eType = eType;
					Add<PathSpline>(go);
					Add<PathInfo>(go);
					// A left turn and a split's main exit end 5 units left and 10 ahead, turned
					// -90 degrees; a right turn mirrors that. Split also gets a second exit
					// matching a right turn.
					if (eType == PathType.TurnLeft || eType == PathType.Split)
					{
						element.bounds = new Vector3(-5.0f, 0.0f, 10.0f);
						element.rotation = new Vector3(0.0f, -90.0f, 0.0f);
					}
					if (eType == PathType.TurnRight)
					{
						element.bounds = new Vector3(5.0f, 0.0f, 10.0f);
						element.rotation = new Vector3(0.0f, 90.0f, 0.0f);
					}
					if (eType == PathType.Split)
					{
						element.splitBounds = new Vector3(5.0f, 0.0f, 10.0f);
						element.splitRotation = new Vector3(0.0f, 90.0f, 0.0f);
					}
					// Item spots: a gem on End, a power-up on straight pieces, a card on ramps.
					// Robot pieces draw their random enemies from the one robot prefab.
					if (eType == PathType.End)
					{
						element.m_GemSpot = Obj("GemSpot", go).transform;
					}
					if (eType == PathType.Straight || eType == PathType.Straight_short)
					{
						element.m_PowerupSpot = Obj("PowerupSpot", go).transform;
					}
					if (eType == PathType.RampUp || eType == PathType.RampDown)
					{
						element.m_CardSpot = Obj("CardSpot", go).transform;
					}
					if (eType == PathType.PathRobot || eType == PathType.PathRobot_short)
					{
						element.m_RandomEnemies = new[] { robot };
					}
				});
			}
			foreach (EChunkType eChunk in Enum.GetValues(typeof(EChunkType)))
			{
				// Names from both list folders plus End, with duplicates removed by Union, each
				// registered as "chunkType/name".
				foreach (string strName in ChunkNames("MarathonChunks", eChunk).Union(ChunkNames("LD_MarathonChunks", eChunk)).Union(new[] { "End" }))
				{
					Prefab(eChunk + "/" + strName, go =>
					{
						PathMesh mesh = Add<PathMesh>(go);
						// A trailing "_digits" suffix is cut before parsing, so Straight_2 gives
						// Straight. A name matching no PathType, case included, makes Enum.Parse
						// throw when the prefab is built.
						mesh.m_type = (PathType)Enum.Parse(typeof(PathType), Regex.Replace(strName, "_[0-9]+$", ""));
						if (mesh.m_type == PathType.Zip_Straight)
						{
							// Zipline straights get one hidden obstacle each for left, right and
							// centre.
							mesh.ZiplineObstacleLeft = new[] { Hidden("ObstacleLeft", go) };
							mesh.ZiplineObstacleRight = new[] { Hidden("ObstacleRight", go) };
							mesh.ZiplineObstacleCenter = new[] { Hidden("ObstacleCenter", go) };
						}
					});
				}
			}
		}

		static partial void BuildRun(string strLevel)
		{
			RegisterTrackPrefabs();

			GameObject logic = Obj("GameLogic");
			Add<GameLogic>(logic);
			PlayerProgressionManager progression = Add<PlayerProgressionManager>(logic);
			Add<PlayerConsumablesManager>(logic);
			Add<EventProcessManager>(logic);
			Add<LevelRulesManager>(logic);
			Add<TaskToDoManager>(logic);
			Add<DailyChallengesManager>(logic);
			Add<com.sellaria.InputManager>(logic);

			LevelGenerator generator = Add<LevelGenerator>(Obj("LevelGenerator"));
			if (StoryLevels.Contains(strLevel))
			{
				// Story levels read their own chunk file and the tutorial boss file from
				// StoryChunks. The text before the first "/" in the chunk file names the only
				// chunk type used.
				generator.filePath = Resources.Load("StoryChunks/" + strLevel, typeof(TextAsset)) as TextAsset;
				generator.TutorialBossFilePath = Resources.Load("StoryChunks/TutorialBoss", typeof(TextAsset)) as TextAsset;
				generator.chunkType = (EChunkType)Enum.Parse(typeof(EChunkType), generator.filePath.text.Split('/')[0]);
				generator.chunkTypeSequenceForMarathonMode = new List<EChunkType> { generator.chunkType };
			}
			else
			{
				// Endless_AllEnv runs through every chunk type. Any other name must parse as one
				// chunk type after "Nova Prime_" becomes "NovaPrime_", so "Nova Prime_X" is read
				// as NovaPrime_X.
				generator.chunkTypeSequenceForMarathonMode = strLevel == "Endless_AllEnv"
					? Enum.GetValues(typeof(EChunkType)).Cast<EChunkType>().ToList()
					: new List<EChunkType> { (EChunkType)Enum.Parse(typeof(EChunkType), strLevel.Replace("Nova Prime_", "NovaPrime_")) };
			}
			// Set to 1000 for story and marathon levels alike.
			generator.chunkTypeDistanceForMarathonMode = 1000;

			// The main camera rides on the player.
			GameObject player = Obj("Player");
			player.tag = "Player";
			Add<Player>(player);
			PlayerHealth health = Add<PlayerHealth>(player);
			// FindWithTag needs an object tagged MainCamera to exist already; without one this
			// line throws.
			GameObject.FindWithTag("MainCamera").transform.parent = player.transform;

			GameObject uiRoot = Obj("UI Root");
			HudManager hud = Add<HudManager>(uiRoot);

			// The running HUD: pause, inventory, distance and coins, radar and health bar.
			hud.guiHud = Obj("HUD", uiRoot);
			GameObject pause = Click("Pause", hud.guiHud, EUIButtonFunctions.Pause);
			GameObject inventoryPanel = Hidden("Inventory Panel", uiRoot);
			// Each consumable type gets a button named after it, with an Amount label starting at
			// "0".
			foreach (Consumable.EType eType in Enum.GetValues(typeof(Consumable.EType)))
			{
				GameObject element = Button(eType.ToString(), inventoryPanel);
				Add<UIConsumableElement>(element).m_Type = eType;
				Label("Amount", element, "0");
			}
			GameObject inventoryButton = Button("Inventory", hud.guiHud);
			SRC_Inventory inventory = Add<SRC_Inventory>(inventoryButton);
			inventory.inventory = inventoryPanel;
			inventory.pauseButton = pause;
			// These two labels belong to the progression manager, and their GameObjects are also
			// the distance and coin boxes SRC_Inventory works with.
			progression.m_DistanceLabel = Label("Distance", hud.guiHud, "0");
			progression.m_CoinsLabel = Label("Coins", hud.guiHud, "0");
			inventory.distanceBox = progression.m_DistanceLabel.gameObject;
			inventory.coinsBox = progression.m_CoinsLabel.gameObject;
			inventory.animInventory = Add<Animation>(inventoryButton);
			GameObject storeButton = Button("Store Button", hud.guiHud);
			// The in-run store button starts inactive, and its Animation goes to the inventory.
			storeButton.SetActive(false);
			inventory.animStore = Add<Animation>(storeButton);
			BuildLevelShop(uiRoot, inventoryPanel, inventoryButton, storeButton);

			RadarActivator radar = Add<RadarActivator>(Obj("Radar", hud.guiHud));
			radar.m_RadarPanel = Obj("Radar Panel", radar.gameObject);
			radar.m_Radar = Obj("Radar Screen", radar.gameObject);
			radar._AlertTextObj = Hidden("Alert Text", radar.gameObject);

			health.m_HealthBar = HealthBar("Health Bar", hud.guiHud);

			// The pause screen.
			hud.guiPause = Hidden("Pause Menu", uiRoot);
			Click("Resume", hud.guiPause, EUIButtonFunctions.Resume);
			Click("Main Menu", hud.guiPause, EUIButtonFunctions.LoadLevel, "menu");

			// The countdown after a pause hides itself when done.
			hud.countdown = Hidden("Countdown", uiRoot);
			SRC_HUDCountdown countdown = Add<SRC_HUDCountdown>(hud.countdown);
			// SRC_HUDCountdown gets its own object as countdown, the digit objects 1 to 3, and a
			// Block button as blockCollider.
			countdown.countdown = hud.countdown;
			countdown.anim = Add<Animation>(hud.countdown);
			countdown.count1 = Obj("1", hud.countdown);
			countdown.count2 = Obj("2", hud.countdown);
			countdown.count3 = Obj("3", hud.countdown);
			countdown.blockCollider = Button("Block", hud.countdown);

			hud.guiSecondChance = Hidden("Second Chance", uiRoot);
			Click("Use", hud.guiSecondChance, EUIButtonFunctions.UseSecondChance);
			Click("Cancel", hud.guiSecondChance, EUIButtonFunctions.CancelSecondChance);

			// The boss battle: names, the boss's health, the fill buttons, the cutlasses and the slider.
			hud.guiBossBattle = Hidden("Boss Battle", uiRoot);
			HudBossBattle battle = Add<HudBossBattle>(hud.guiBossBattle);
			battle.m_BossHealthBar = HealthBar("Boss Health Bar", hud.guiBossBattle);
			SRC_HUDBossUpdateNames names = Add<SRC_HUDBossUpdateNames>(hud.guiBossBattle);
			names.bossName = Loc("Boss Name", hud.guiBossBattle);
			names.playerName = Label("Player Name", hud.guiBossBattle);
			GameObject round = Button("Attack Button", hud.guiBossBattle);
			SRC_FillRoundButton fillRound = Add<SRC_FillRoundButton>(round);
			fillRound.anim = Add<Animation>(round);
			fillRound.attackCircle = Add<UIFilledSprite>(Obj("Attack Circle", round));
			fillRound.defendCircle = Add<UIFilledSprite>(Obj("Defend Circle", round));
			// Both fill buttons use the same delta of 0.1 and seconds of 0.2.
			fillRound.delta = 0.1f;
			fillRound.seconds = 0.2f;
			battle.m_RoundButton = fillRound;
			GameObject swipe = Obj("Swipe Button", hud.guiBossBattle);
			SRC_FillSwipeButton fillSwipe = Add<SRC_FillSwipeButton>(swipe);
			fillSwipe.anim = Add<Animation>(swipe);
			fillSwipe.attackTexture = Add<UIFilledSprite>(Obj("Attack Texture", swipe));
			fillSwipe.defendTexture = Add<UIFilledSprite>(Obj("Defend Texture", swipe));
			fillSwipe.delta = 0.1f;
			fillSwipe.seconds = 0.2f;
			battle.m_SwipeButton = fillSwipe;
			// The slider holds an eSlider cutlass element, a Handle button, and the UIWidget the
			// boss tutorial gets as SwipeBase.
			GameObject slider = Obj("Cutlass Slider", hud.guiBossBattle);
			Add<UICutlassElement>(slider).m_Type = UICutlassElement.EElementType.eSlider;
			UIWidget swipeBase = Add<UIWidget>(slider);
			Button("Handle", slider);
			battle.m_Cutlasses = new UICutlassElement[3];
			// Cutlass buttons 0 to 2, each stored at its own Index.
			for (int i = 0; i < 3; i++)
			{
				UICutlassElement cutlass = Add<UICutlassElement>(Button("Cutlass " + i, hud.guiBossBattle));
				cutlass.m_Type = UICutlassElement.EElementType.eButton;
				cutlass.Index = i;
				battle.m_Cutlasses[i] = cutlass;
			}

			// The tutorial messages.
			hud.guiTutorials = Obj("Tutorials", uiRoot);
			TutorialTryAgain tryAgain = Add<TutorialTryAgain>(hud.guiTutorials);
			tryAgain.tutorial_message = Hidden("Try Again", hud.guiTutorials);
			tryAgain.defaultTutorialMessages = Obj("Default Messages", hud.guiTutorials);
			TutorialBossBattle bossTutorial = Add<TutorialBossBattle>(Obj("Boss Tutorial", hud.guiTutorials));
			// Seven hidden messages in this fixed order. The assignments below go by index, so
			// inserting a name shifts every later field.
			GameObject[] msgs = new[] { "Fight", "Intro", "Attack", "Defend", "Tap", "Tap2", "Swipe" }.Select(s => Hidden(s + " Msg", bossTutorial.gameObject)).ToArray();
			foreach (GameObject msg in msgs)
			{
				// Each clip is named after its message object, for example "Fight Msg".
				Add<Animation>(msg).clip = new AnimationClip { name = msg.name };
			}
			bossTutorial.FightMsg = msgs[0];
			bossTutorial.IntroMsg = msgs[1];
			bossTutorial.AttackMsg = msgs[2];
			bossTutorial.DefendMsg = msgs[3];
			bossTutorial.TapMsg = msgs[4];
			bossTutorial.TapMsg2 = msgs[5];
			bossTutorial.SwipeMsg = msgs[6];
			bossTutorial.SwipeBase = swipeBase;

			GameObject trigger = Obj("Tutorial_triggerObj");
			Add<BoxCollider>(trigger).isTrigger = true;
			// A trigger collider whose Tutorial_obj is the default tutorial messages object.
			Add<Tutorial_triggerObj>(trigger).Tutorial_obj = new[] { tryAgain.defaultTutorialMessages };
		}

		/// <summary>
		/// A health bar of three points: sprites hp01 to hp03, each with its slot.
		/// </summary>
		static UIHealthBar HealthBar(string strName, GameObject parent)
		{
			UIHealthBar bar = Add<UIHealthBar>(Obj(strName, parent));
			// i runs from 1 to 3, giving hp01, hp02 and hp03, each with a UISprite and a child
			// named slot.
			for (int i = 1; i <= 3; i++)
			{
				Obj("slot", Add<UISprite>(Obj("hp0" + i, bar.gameObject)).gameObject);
			}
			return bar;
		}

		static partial void BuildTally(bool bTutorial)
		{
			GameObject uiRoot = Obj("UI Root");
			Add<DailyChallengesManager>(Obj("DailyChallengesManager"));
			TallyHudManager tally = Add<TallyHudManager>(uiRoot);
			// No argument is given to Retry's LoadLevel action here.
			GameObject retry = Click("Retry", uiRoot, EUIButtonFunctions.LoadLevel);
			Add<analyticsEndRetry>(retry);
			GameObject next = Button("Continue", uiRoot);
			Add<SRC_ContinueNextLevel>(next);
			// Retry first, then continue.
			tally.m_Buttons = new[] { retry, next };

			tally.m_RankLabel = Loc("Rank", uiRoot);
			Add<SRC_TallyAnimRankUp>(tally.m_RankLabel.gameObject);
			GameObject rankUp = Button("Rank Up", uiRoot);
			SRC_TallyRankUp tallyRankUp = Add<SRC_TallyRankUp>(rankUp);
			tallyRankUp.logoRankUp = Add<Animation>(Obj("Rank Logo", rankUp));
			// RankUpText gets the tally's rank label.
			tallyRankUp.blackTextRankUp = RankUpText(tally.m_RankLabel);
			tallyRankUp.itemsRankUp = Add<Animation>(Hidden("Rank Items", rankUp));

			GameObject daily = Obj("Daily Challenge", uiRoot);
			SRC_DailyChallenges_ShowTally showTally = Add<SRC_DailyChallenges_ShowTally>(daily);
			showTally.dailyChallenge = Label("Text", daily);
			showTally.anim = Add<Animation>(daily);

			// After the tutorial run, all tally buttons are disabled and a first-time store popup
			// is added, with two description keys and accept and cancel buttons.
			if (bTutorial)
			{
				tally.EnableAllButtons(false);
				GameObject popup = Obj("PopUp FTUE Store", uiRoot);
				SRC_PopUpTallyFTUEStore ftue = Add<SRC_PopUpTallyFTUEStore>(popup);
				ftue.m_CoinsQuantityLabel = Label("Coins", popup);
				ftue.m_DescriptionLabel = Loc("Description", popup);
				ftue.m_FTUE1_DescriptionLocalizerKey = "FTUE_Store_1";
				ftue.m_FTUE2_DescriptionLocalizerKey = "FTUE_Store_2";
				Click("Accept", popup, EUIButtonFunctions.AcceptFTUEStore);
				Click("Cancel", popup, EUIButtonFunctions.CancelFTUEStore);
			}
			// Runs for tutorial and normal tallies alike.
			BuildTallyFacebook(uiRoot);
		}
	}
}
