/*
 * Drives the host's level and tally scenes through whole runs. Each test loads a scene with a
 * chosen last-played level, then steps frames while forcing the player's speed, so the generator
 * and terrain pool spawn a predictable number of pieces. Pieces are found by their spawn-order
 * names, Path0, Path1 and so on, so the helpers return types in spawn order. Generator weights and
 * rule tables are overwritten after loading, so only the categories a test enables can appear.
 * Taps, swipes and waits go through the host's UI, and results are read back from labels, player
 * prefs and a reloaded save.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The run's jobs in the host's level and tally scenes: the track, the in-run HUD and the tally.
/// </summary>
public class RunJobsTests : EngineTest
{
	/// <summary>
	/// The last-played level must be set before loading, because the scene's generator reads it
	/// when it starts; one frame lets the scene start so the generator singleton exists.
	/// </summary>
	private LevelGenerator Load(string strScene, ELevels eLevel)
	{
		Profile.LastLevelPlayed = eLevel;
		Scenes.RegisterAll();
		Application.LoadLevel(strScene);
		Frames(1);
		return LevelGenerator.Instance;
	}

	/// <summary>
	/// GameObject.Find only returns active objects, so this fails for a piece that is pooled or has
	/// not spawned yet.
	/// </summary>
	private static PathElement Piece(int i)
	{
		return GameObject.Find("Path" + i).GetComponent<PathElement>();
	}

	/// <summary>
	/// The types of the pieces spawned as the player runs a piece a frame, or the given part of one.
	/// </summary>
	private static List<PathType> Run(int iFrames, float fPiecesPerFrame = 1.0f)
	{
		// Sets the speed in units per second, so that one frame covers twenty units times the
		// fraction. For example, 0.5 gives ten units a frame: half a piece.
		MonoSingleton<Player>.Instance.m_fRunSpeed = 20.0f * fPiecesPerFrame / Engine.FrameTime;
		SortedDictionary<int, PathType> seen = new SortedDictionary<int, PathType>();
		for (int i = 0; i < iFrames; i++)
		{
			Engine.Step();
			// Every active piece is recorded after each step, keyed by the number after "Path".
			// The sorted keys put the list in spawn order, and a piece seen in several frames
			// appears only once.
			foreach (PathElement element in Object.FindObjectsOfType(typeof(PathElement)) as PathElement[])
			{
				seen[int.Parse(element.name.Substring(4))] = element.GetPathType();
			}
		}
		return seen.Values.ToList();
	}

	/// <summary>
	/// Zeroing obstacles, kills, enemies and split paths means that only the four weights given
	/// here can pick a category.
	/// </summary>
	private static void Weights(LevelGenerator generator, int iPlain, int iRamp, int iTurn, int iWallRun)
	{
		generator.plainPercent = iPlain;
		generator.plainRampPercent = iRamp;
		generator.turnPercent = iTurn;
		generator.wallRunPercent = iWallRun;
		generator.obstaclePercent = generator.obstacleKillPercent = generator.enemyPercent = generator.splitPathPercent = 0;
	}

	[Fact]
	public void StoryTrack_FollowsTheChunkFileWithItsEnemiesTheBossFileOnceAndTheGem()
	{
		Load("NovaPrime_Ranger_L1", ELevels.eChapter1Level1);
		// Six frames at a piece a frame are enough for the whole chunk file, seven pieces, to be
		// spawned.
		Run(6);
		PathType[] eTypes = { PathType.Straight, PathType.Straight, PathType.ObstacleJump, PathType.PathRobot, PathType.TurnRight, PathType.Straight, PathType.End };
		Assert.Equal(eTypes, Enumerable.Range(0, 7).Select(i => Piece(i).GetPathType()));
		// Piece 5 follows the right turn, so the track now runs along x: piece 6 sits one
		// twenty-unit piece further along that axis.
		Assert.Equal(new Vector3(5.0f, 0.0f, 90.0f), Piece(5).transform.position);
		Assert.Equal(new Vector3(25.0f, 0.0f, 90.0f), Piece(6).transform.position);
		Assert.Equal(new Vector3(0.0f, 0.0f, 2.5f), Piece(3).transform.Find("Enemy").localPosition);
		// The first level's end piece carries no gem; only the bonus level loaded below places
		// one.
		Assert.Empty(Piece(6).GetComponentsInChildren<BonusItem>().Where(b => b.m_eType == BonusItem.BonusItemType.kBonusItemGem));

		// With this flag set, the reload builds a track whose fifth piece is already the end, with
		// nothing after it, and the flag is cleared once consumed, so it applies to one load only.
		PlayerPrefs.SetInt("BossBattleDeath", 1);
		Load("NovaPrime_Ranger_L1", ELevels.eChapter1Level1);
		Frames(8);
		Assert.Equal(PathType.End, Piece(4).GetPathType());
		Assert.Null(GameObject.Find("Path5"));
		Assert.False(HostApp.Find("UI Root/Tutorials/Default Messages").activeSelf);
		MonoSingleton<TutorialTryAgain>.Instance.Activate();
		Assert.True(HostApp.Find("UI Root/Tutorials/Try Again").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("BossBattleDeath"));

		Load("NovaPrime_Ranger_LBonus1", ELevels.eChapter1Level4);
		Run(7);
		Assert.Single(Object.FindObjectsOfType(typeof(BonusItem)) as BonusItem[], b => b.m_eType == BonusItem.BonusItemType.kBonusItemGem);

		// Pieces destroyed while still pooled leave no preset behind to copy.
		Load("NovaPrime_Ranger_L1", ELevels.eChapter1Level1);
		Frames(1);
		// Disabling the generator stops new spawns, so only the pool's own calls change which
		// pieces exist from here on.
		LevelGenerator.Instance.enabled = false;
		TerrainPool.Instance.DestroyPreloadedPieces();
		Frames(1);
		TerrainPool.Instance.DeSpawn(TerrainPool.Instance.CurrentUsedPiece);
		Assert.Null(TerrainPool.Instance.Spawn(PathType.End));
	}

	[Fact]
	public void EndlessTrack_OpensWithTheActionSequenceStaysAheadAndPlacesItems()
	{
		LevelGenerator generator = Load("Nova Prime_Tangredi_J", ELevels.eMarathonChapter1);
		// Only plain ground is weighted; the opening action sequence still comes first, because it
		// does not depend on the weights.
		Weights(generator, 1, 0, 0, 0);
		// A spawn distance of zero lets a powerup be placed on the very first pieces, so piece 2
		// can be checked for one.
		MonoSingleton<EventProcessManager>.Instance.m_fPowerupSpawnDistance = 0.0f;
		Frames(1);
		PathType[] eOpening = { PathType.Straight_short, PathType.ActionSequenceStart, PathType.Straight, PathType.Straight, PathType.Straight, PathType.ActionSequenceEnd, PathType.Straight, PathType.Straight, PathType.Straight };
		Assert.Equal(eOpening, Enumerable.Range(0, 9).Select(i => Piece(i).GetPathType()));
		BonusItem[] items = Piece(2).GetComponentsInChildren<BonusItem>();
		Assert.Equal(5, items.Count(b => b.m_eType == BonusItem.BonusItemType.kBonusItemCoin));
		// All five coins share one x position, which means they are laid in a single lane.
		Assert.Single(items.Where(b => b.m_eType == BonusItem.BonusItemType.kBonusItemCoin).Select(b => b.transform.localPosition.x).Distinct());
		Assert.Contains(items, b => b.m_eType >= BonusItem.BonusItemType.kBonusItemMagnet && b.transform.parent.name == "PowerupSpot");
		GameObject first = Piece(0).gameObject;

		// Sixty frames at half a piece each cover about thirty pieces, so at least twenty must
		// have been passed while the pool keeps six or more spawned ahead.
		Run(60, 0.5f);
		Assert.True(TerrainPool.Instance.PassedTracks >= 20);
		Assert.True(TerrainPool.Instance.TotalSpawned - TerrainPool.Instance.PassedTracks >= 6);
		// A passed piece goes back to the pool, from which a later piece may take it again.
		Assert.True(first.activeSelf ? first.name != "Path0" : first.transform.parent.name == "__PreloadedPieces");
	}

	[Fact]
	public void EndlessTrack_WeightsPickTheCategoryAndADropZoneGivesWallRuns()
	{
		LevelGenerator generator = Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		Weights(generator, 0, 1, 0, 0);
		// The first five pieces were spawned before the weights changed, so they are skipped.
		List<PathType> eTypes = Run(20).Skip(5).ToList();
		Assert.All(eTypes, e => Assert.True(e == PathType.RampUp || e == PathType.RampDown));
		// On ramp-only track, every bonus item found is a card.
		Assert.All(Object.FindObjectsOfType(typeof(BonusItem)) as BonusItem[], b => Assert.Equal(BonusItem.BonusItemType.kBonusItemCard, b.m_eType));

		Weights(generator, 0, 0, 0, 1);
		LevelRulesManager.Instance.DropZoneActive = true;
		// Pieces spawned ahead under the old weights are still in the list, so only the last five
		// are checked; with the drop zone active, wall-run weight gives only wall runs.
		eTypes = Run(20).TakeLast(5).ToList();
		Assert.All(eTypes, e => Assert.True(e == PathType.WallRunLeft || e == PathType.WallRunRight));
	}

	[Fact]
	public void EndlessTrack_ARuleStartsItsSequenceOnPlainGroundOncePerDistance()
	{
		Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		LevelRulesManager rules = LevelRulesManager.Instance;
		rules.m_eRuleCategories = new[] { EPathCategory.Sideview };
		rules.m_fRuleDistances = new[] { 100.0f };
		// No distance has been run yet, so the rule's 100 units are not reached.
		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Plain));
		// The distance grows while the player (started) passes no piece, so only this test asks the rules.
		Frames(1);
		MonoSingleton<Player>.Instance.m_fRunSpeed = 10.0f / Engine.FrameTime;
		MonoSingleton<Player>.Instance.enabled = false;
		// Eleven frames at ten units each make 110 units, past the rule's 100.
		Frames(11);
		// A turn category does not start the sequence; only plain ground does, and once it has,
		// the same distance does not trigger again.
		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Turn));
		Assert.Equal(PathType.SideViewStart, rules.ProcessRules(EPathCategory.Plain));
		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Plain));
	}

	[Theory]
	[InlineData("Nova Prime_Ranger_T", EPathCategory.Sideview, PathType.SideViewStart, PathType.SideViewEnd, 0)]
	[InlineData("Iphitos_Wildlands", EPathCategory.Freefall, PathType.FreeFallStart, PathType.FreeFallEnd, 2)]
	[InlineData("Nova Prime_City", EPathCategory.Zipline, PathType.Zip_Start, PathType.Zip_End, 2)]
	[InlineData("Nova Prime_Tangredi_J", EPathCategory.ActionSequence, PathType.ActionSequenceStart, PathType.ActionSequenceEnd, 0)]
	[InlineData("Nova Prime_Ranger_T", EPathCategory.SplitPath, PathType.SplitPathStart, PathType.SplitPathEnd, 0)]
	public void EndlessTrack_SequencesRunTheirLengthThenEndOnStraights(string strScene, EPathCategory eCategory, PathType eStart, PathType eEnd, int iLeadIn)
	{
		LevelGenerator generator = Load(strScene, ELevels.eMarathonChapter1);
		Weights(generator, 1, 0, 0, 0);
		// Every sequence length is pinned to 4, so the positions of its end and of the straight
		// after it are known.
		generator.MinSideViewLength = generator.MaxSideViewLength = generator.MinFreeFallLength = generator.MaxFreeFallLength = 4;
		generator.MinZipLineLength = generator.MaxZipLineLength = generator.MinActionSequenceLength = generator.MaxActionSequenceLength = 4;
		generator.MinSplitPathLength = generator.MaxSplitPathLength = 4;
		LevelRulesManager.Instance.m_eRuleCategories = new[] { eCategory };
		LevelRulesManager.Instance.m_fRuleDistances = new[] { 100.0f };
		List<PathType> eTypes = Run(30);
		// The search starts at index 9 to skip the opening pieces, which contain an action
		// sequence of their own.
		int iStart = eTypes.IndexOf(eStart, 9);
		// A sequence is its start, 4 pieces plus any lead-in, its end, then a straight. For
		// example, with a lead-in of 2 and the start at s, the category fills s+1 to s+6, the end
		// is at s+7 and the straight at s+8.
		Assert.Equal(eEnd, eTypes[iStart + 5 + iLeadIn]);
		// Dividing a path type's value by ten gives its category, so every piece between start and
		// end must belong to the sequence's category.
		Assert.All(eTypes.Skip(iStart + 1).Take(4 + iLeadIn), e => Assert.Equal(eCategory, (EPathCategory)((int)e / 10)));
		Assert.Equal(PathType.Straight, eTypes[iStart + 6 + iLeadIn]);
	}

	[Theory]
	[InlineData(ELevels.eMarathonChapter5, true)]
	[InlineData(ELevels.eMarathonChapter1, false)]
	public void EndlessTrack_TheRockDoorOnlyInMarathonChapter5AndNoThreeEqualSplitTurns(ELevels eLevel, bool bDoor)
	{
		LevelGenerator generator = Load("Iphitos_Research_Facility", eLevel);
		Weights(generator, 1, 0, 0, 0);
		// Long free falls and split paths give enough pieces to see a rock door, and more than ten
		// split turns, within eighty frames.
		generator.MinFreeFallLength = generator.MaxFreeFallLength = 30;
		generator.MinSplitPathLength = generator.MaxSplitPathLength = 60;
		LevelRulesManager.Instance.m_eRuleCategories = new[] { EPathCategory.SplitPath };
		LevelRulesManager.Instance.m_fRuleDistances = new[] { 100.0f };
		List<PathType> eTurns = Run(80).Where(e => e == PathType.SplitPathTurnLeft || e == PathType.SplitPathTurnRight).ToList();
		LevelRulesManager.Instance.m_eRuleCategories = new[] { EPathCategory.Freefall };
		List<PathType> eTypes = Run(80);
		Assert.Equal(bDoor, eTypes.Contains(PathType.FreeFallRockDoor));
		Assert.Contains(PathType.FreeFallRockUp, eTypes);
		Assert.True(eTurns.Count > 10);
		// Each turn from the third on is compared with the two before it, so no three equal turns
		// may appear in a row.
		Assert.DoesNotContain(Enumerable.Range(2, eTurns.Count - 2), i => eTurns[i] == eTurns[i - 1] && eTurns[i] == eTurns[i - 2]);
	}

	[Fact]
	public void EndlessTrack_ATSplitWaitsForTheSwipedDirection()
	{
		LevelGenerator generator = Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		Weights(generator, 0, 0, 1, 0);
		// Runs at most a hundred frames until the generator waits on a T split.
		for (int i = 0; i < 100 && !generator.WaitOnTSplit; i++)
		{
			Run(1);
		}
		Run(10);
		int iSpawned = TerrainPool.Instance.TotalSpawned;
		// Spawn names start at zero, so the newest piece is number TotalSpawned minus one.
		PathElement split = Piece(iSpawned - 1);
		Assert.Equal(PathType.Split, split.GetPathType());
		Run(10);
		// While waiting for the swipe, nothing more spawns and the player stays on the split
		// piece.
		Assert.Equal(iSpawned, TerrainPool.Instance.TotalSpawned);
		Assert.Same(split.gameObject, TerrainPool.Instance.CurrentUsedPiece);

		FingerGestures.RaiseSwipe(HostApp.Find("UI Root"), FingerGestures.SwipeDirection.Right);
		Assert.Equal(PathType.TurnRight, generator.SplitTDirection);
		Frames(1);
		Transform next = Piece(iSpawned).transform;
		Assert.Equal(PathType.Straight, next.GetComponent<PathElement>().GetPathType());
		// The next piece starts at the split's local offset (5, 0, 10) and is turned a further 90
		// degrees about y, matching a right turn.
		Assert.True(Vector3.Distance(split.transform.position + split.transform.rotation * new Vector3(5.0f, 0.0f, 10.0f), next.position) < 0.01f);
		Assert.True(Quaternion.Euler(0.0f, 90.0f, 0.0f) * split.transform.rotation == next.rotation);
	}

	[Fact]
	public void EndlessTrack_SwitchesEnvironmentAfterItsDistanceAndTerrainPoolCallsDoWhatTheySay()
	{
		LevelGenerator generator = Load("Endless_AllEnv", ELevels.eMarathonChapter1);
		// Shortening the environment distance to 100 means ten pieces are enough to move into the
		// next environment.
		generator.chunkTypeDistanceForMarathonMode = 100;
		Weights(generator, 1, 0, 0, 0);
		Run(10);
		Assert.Equal(EChunkType.NovaPrime_City, generator.chunkType);
		Assert.Contains(Object.FindObjectsOfType(typeof(EnvironmentType)) as EnvironmentType[], e => e.envType == EChunkType.NovaPrime_City);

		TerrainPool pool = TerrainPool.Instance;
		PathSpline spline = pool.CurrentUsedPiece.GetComponent<PathSpline>();
		// A right turn selects the current spline's second lane group and a left split its left
		// extra lane; moving to the next piece returns to that piece's first lane group.
		pool.SetNextLaneGroup(ELaneGroup.ELaneGroupTurnRight);
		Assert.Same(spline.SecondLaneGroup, pool.GetCurrentLaneGroup());
		pool.SetNextLaneGroup(ELaneGroup.ELaneGroupSplitLeft);
		Assert.Same(spline.LeftExtraLane, pool.GetCurrentLaneGroup());
		pool.SetNextPiecePath();
		Assert.Same(pool.CurrentUsedPiece.GetComponent<PathSpline>().FirstLaneGroup, pool.GetCurrentLaneGroup());
		Assert.InRange(pool.TrackCount(), 2, 8);

		GameObject folder = GameObject.Find("__PreloadedPieces");
		pool.DestroyPreloadedPieces();
		// The destroyed pieces leave the folder only after a frame has passed.
		Frames(1);
		Assert.Equal(0, folder.transform.childCount);
		pool.Clear();
		Assert.Equal(0, pool.TrackCount());
		Assert.Equal(0, pool.TotalSpawned + pool.PassedTracks);
		Assert.Null(pool.GetCurrentLaneGroup());
	}

	[Fact]
	public void PauseAndResume_HideAndBringBackTheRunAfterTheCountdown()
	{
		// The footstep clip is registered so the player's audio source has something to play and
		// its playing state can be checked.
		Engine.RegisterResource("Audio/ePlayerPlayFootStep", new AudioClip());
		Load("NovaPrime_Ranger_L1", ELevels.eChapter1Level1);
		Frames(2);
		AudioSource footsteps = GameObject.Find("CookeryLibrary").transform.Find("Player").GetComponent<AudioSource>();
		Assert.True(footsteps.isPlaying);

		Tap("UI Root/HUD/Pause");
		Assert.False(HostApp.Find("UI Root/HUD").activeSelf);
		Assert.True(HostApp.Find("UI Root/Pause Menu").activeSelf);
		// Pausing stops time and silences all audio, and the footsteps stop as well.
		Assert.Equal(0.0f, Time.timeScale);
		Assert.Equal(0.0f, AudioListener.volume);
		Assert.False(footsteps.isPlaying);

		Tap("UI Root/Pause Menu/Resume");
		Assert.True(HostApp.Find("UI Root/HUD").activeSelf);
		Assert.True(HostApp.Find("UI Root/HUD/Radar/Radar Panel").activeSelf);
		Assert.True(footsteps.isPlaying);
		Assert.True(HostApp.Find("UI Root/Countdown").activeSelf);
		// After resuming, time stays stopped through the countdown: still zero at 2.9 seconds and
		// back to one by 3.1.
		Wait(2.9f);
		Assert.Equal(0.0f, Time.timeScale);
		Wait(0.2f);
		Assert.False(HostApp.Find("UI Root/Countdown").activeSelf);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(1.0f, AudioListener.volume);
		Assert.False(GameLogic.Instance.Paused);
	}

	[Fact]
	public void Inventory_OpensPausedUsesAConsumableAndClosesThroughTheCountdown()
	{
		Engine.RegisterResource("Audio/ePlayerPlayFootStep", new AudioClip());
		// The inventory's consumables and the in-run shop need a store manager in the scene.
		Make<StoreManager>("StoreManager");
		Profile.SetConsumableAmount(Consumable.EType.DropZone, 2);
		Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		Frames(2);
		AudioSource footsteps = GameObject.Find("CookeryLibrary").transform.Find("Player").GetComponent<AudioSource>();

		Tap("UI Root/HUD/Inventory");
		// Opening the inventory pauses the run.
		Assert.True(GameLogic.Instance.Paused);
		Assert.False(footsteps.isPlaying);
		Assert.Equal("2", HostApp.Find("UI Root/Inventory Panel/DropZone/Amount").GetComponent<UILabel>().text);
		Tap("UI Root/Inventory Panel/DropZone");
		Assert.Equal(1, Profile.GetConsumableAmount(Consumable.EType.DropZone));
		Assert.Equal("1", HostApp.Find("UI Root/Inventory Panel/DropZone/Amount").GetComponent<UILabel>().text);
		Assert.True(LevelRulesManager.Instance.DropZoneActive);
		// A second tap while a drop zone is active does not use another one; the reload shows the
		// single use was saved.
		Tap("UI Root/Inventory Panel/DropZone");
		Assert.Equal(1, Profile.GetConsumableAmount(Consumable.EType.DropZone));
		SaveGameManager.Instance.Load();
		Assert.Equal(1, Profile.GetConsumableAmount(Consumable.EType.DropZone));

		// Closing the inventory resumes through the countdown; the drop zone ends after the wait
		// below.
		Tap("UI Root/HUD/Inventory");
		Assert.False(HostApp.Find("UI Root/Inventory Panel").activeSelf);
		Assert.True(HostApp.Find("UI Root/Countdown").activeSelf);
		Assert.True(footsteps.isPlaying);
		Wait(18.1f);
		Assert.False(LevelRulesManager.Instance.DropZoneActive);
	}

	/// <summary>
	/// Returns the text of the label at that UI path.
	/// </summary>
	private static string Text(string strPath)
	{
		return HostApp.Find(strPath).GetComponent<UILabel>().text;
	}

	[Fact]
	public void InventoryStoreButton_OpensTheInRunShop_BuyingShowsInTheInventory_BackReturnsToIt()
	{
		Make<StoreManager>("StoreManager");
		Profile.CreditsAmount = 2000;
		Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		Frames(2);
		Tap("UI Root/HUD/Inventory");
		Assert.Equal("2000", Text("UI Root/Inventory Panel/Credits"));
		Tap("UI Root/HUD/Store Button");
		Assert.Equal(HudShopsManager.EShopType.HudInGameShop, HudShopsManager.Instance.CurrentShop);
		Assert.True(HostApp.Find("UI Root/Store/Consumables").activeInHierarchy && !HostApp.Find("UI Root/Inventory Panel").activeSelf);
		// The inventory button's collider is disabled while the shop is open, so it cannot be
		// tapped through the store; returning to the inventory re-enables it.
		Assert.False(HostApp.Find("UI Root/HUD/Inventory").GetComponent<BoxCollider>().enabled);
		Assert.Equal("2000", Text("UI Root/Store/Balance/Credits"));
		// The wait popup's spinner turns while the run is paused.
		HudShopsManager.Instance.ShowWaitPopup();
		Wait(0.25f);
		Assert.InRange(HostApp.Find("UI Root/PopUp Waiting/Spinner").transform.eulerAngles.z, 250f, 290f);
		HudShopsManager.Instance.HideWaitPopup();
		// The paused run's shop flips one card after another: the input lock runs out in real time.
		foreach (string strItem in new[] { "HealthGel", "SecondChance" })
		{
			Tap("UI Root/Store/Consumables/" + strItem);
			Tap("UI Root/Store/PopUp Item/Close");
			Wait(1f);
			Assert.True(HostApp.Find("UI Root/Store/Consumables/" + strItem + "/Card/Item/Back").activeSelf);
		}

		// Buying the gel for credits takes the balance from 2000 to 1500, and the inventory panel
		// then shows the same balance and one gel.
		Tap("UI Root/Store/Consumables/HealthGel/Credits");
		Assert.Equal("1500", Text("UI Root/Store/Balance/Credits"));
		Tap("UI Root/Store/PopUp Purchase/OK");
		Tap("UI Root/Store/Back");
		Assert.False(HostApp.Find("UI Root/Store").activeSelf);
		Assert.Equal("1500", Text("UI Root/Inventory Panel/Credits"));
		Assert.Equal("1", Text("UI Root/Inventory Panel/HealthGel/Amount"));
		Assert.True(HostApp.Find("UI Root/HUD/Inventory").GetComponent<BoxCollider>().enabled);
		// The reload shows the purchase was saved, not only shown.
		SaveGameManager.Instance.Load();
		Assert.Equal(1500f, Profile.CreditsAmount);
	}

	[Fact]
	public void StoryRun_CoinsAndAKillThenWonAtTheEnd_UnlocksTheLevelAndGoesToTheTutorialTally()
	{
		// A one-kill daily challenge is completed by the single enemy tapped below.
		Profile.DailyChallengeType = EDailyChallengeType.KillNumberOfEnemy;
		Profile.SetDailyChallengeValueToBeat(EDailyChallengeType.KillNumberOfEnemy, 1);
		Load("NovaPrime_Ranger_L1", ELevels.eChapter1Level1);
		Frames(5);
		// Tapping the enemy on piece 3 kills it and removes it from the piece.
		Tap("__ActivePreloadedPieces/Path3/Enemy");
		Assert.Null(HostApp.Find("__ActivePreloadedPieces/Path3/Enemy"));
		Assert.True(Profile.IsDailyChallengeCompleted());

		Run(6);
		// The camera rides on the player, which takes the place of the piece it reaches: the skybox turns with the track.
		Transform piece = TerrainPool.Instance.CurrentUsedPiece.transform;
		Assert.Equal(90f, piece.eulerAngles.y, 1);
		Assert.Equal(piece.position, Camera.main.transform.position);
		Assert.True(piece.rotation == GameObject.Find("Skybox_HUD").transform.rotation);
		// The HUD shows the distance run and the coins picked up.
		Assert.True(PlayerProgressionManager.Instance.PickedCoins > 0);
		Assert.Equal(PlayerProgressionManager.Instance.PickedCoins.ToString(), Text("UI Root/HUD/Coins"));
		Assert.Equal(((int)PlayerProgressionManager.Instance.Distance).ToString(), Text("UI Root/HUD/Distance"));

		// The rest of the track and three frames for the scene change end the run. With
		// IsUserNotFirstTime left unset, the won run lands on the tutorial tally.
		Run(6);
		Frames(3);
		Assert.Equal("tally_tutorial", Application.loadedLevelName);
		SaveGameManager.Instance.Load();
		Assert.Equal(ELevels.eChapter1Level1, Profile.LastLevelUnlocked);
		// The run's 35 credits are added to the saved profile and also stored under RunCredits for
		// the tally.
		Assert.Equal(35f, Profile.CreditsAmount);
		Assert.Equal(35, PlayerPrefs.GetInt("RunCredits"));
		Assert.Equal(1, PlayerPrefs.GetInt("WonLevel"));
	}

	[Fact]
	public void StoryRun_HealthOut_SecondChanceUsedThenCancelled_IsLostAndRetrySendsLevelLost()
	{
		// Initialising analytics lets the test read the events sent to it.
		RalletecMobileAnalyticsManager.Initialize("1", "game", "id");
		Profile.IsUserNotFirstTime = true;
		Profile.SetConsumableAmount(Consumable.EType.SecondChance, 2);
		Load("NovaPrime_Ranger_L3", ELevels.eChapter1Level3);
		// Maximum health of one means the first hit empties it and brings up the second chance
		// screen.
		PlayerHealth.Instance.m_iMaxHealth = PlayerHealth.Instance.Health = 1;
		RunUntilShown(HudManager.Instance.guiSecondChance);
		float fDistance = PlayerProgressionManager.Instance.Distance;
		Frames(3);
		// While the second chance screen shows, the distance does not grow.
		Assert.Equal(fDistance, PlayerProgressionManager.Instance.Distance);
		Tap("UI Root/Second Chance/Use");
		// Using it costs one consumable, 2 to 1, refills health to its maximum of one and gives
		// control back.
		Assert.Equal(1, Profile.GetConsumableAmount(Consumable.EType.SecondChance));
		Assert.Equal(1, PlayerHealth.Instance.Health);
		Assert.True(Player.Instance.CanDoActions);

		RunUntilShown(HudManager.Instance.guiSecondChance);
		Tap("UI Root/Second Chance/Cancel");
		Frames(3);
		Assert.Equal("tally", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("WonLevel"));
		// Losing before the boss leaves the boss death flag at zero, so a retry starts from the
		// beginning.
		Assert.Equal(0, PlayerPrefs.GetInt("BossBattleDeath"));
		Tap("UI Root/Retry");
		Assert.Contains(RalletecMobileAnalyticsManager.SentEvents, e => e[0] == "Level_Lost" && e[1] == "C_1_Mission_3;Retry");
	}

	/// <summary>
	/// The run goes on, a piece a frame, until that screen shows; then a frame more.
	/// </summary>
	private static void RunUntilShown(GameObject screen)
	{
		// Gives up after thirty frames; the extra frame lets the screen's own setup run before the
		// test checks it.
		for (int i = 0; i < 30 && !screen.activeSelf; i++)
		{
			Run(1);
		}
		Frames(1);
	}

	[Fact]
	public void BossBattle_CutlassesInOrderAndBlocks_BeatTheBoss_TheLevelIsWonWithTheChapterRank()
	{
		Profile.IsUserNotFirstTime = true;
		Profile.Name = "Kai";
		Load("NovaPrime_Ranger_L3", ELevels.eChapter1Level3);
		RunUntilShown(HudManager.Instance.guiBossBattle);
		// The player cannot act while the boss battle is on screen.
		Assert.False(Player.Instance.CanDoActions);
		Assert.Equal(Localization.Localize("BossName_Chapter1"), Text("UI Root/Boss Battle/Boss Name"));
		Assert.Equal("Kai", Text("UI Root/Boss Battle/Player Name"));
		Assert.True(HostApp.Find("UI Root/Tutorials/Boss Tutorial/Fight Msg").activeSelf);
		Assert.True(HostApp.Find("UI Root/Tutorials/Boss Tutorial/Tap Msg").activeSelf);
		// A pause keeps the battle going once resumed.
		Assert.DoesNotContain("[Error]", CaptureLog(() =>
		{
			Tap("UI Root/HUD/Pause");
			Tap("UI Root/Pause Menu/Resume");
			Wait(3.1f);
		}));
		// Three attacks beat the boss. From the second one on, the test waits for the boss's
		// defence and blocks it by swiping right from the slider's handle, so health stays at one.
		for (int iAttack = 0; iAttack < 3; iAttack++)
		{
			if (iAttack > 0)
			{
				Wait(2f);
				FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Boss Battle/Cutlass Slider/Handle"), FingerGestures.SwipeDirection.Right);
				Wait(2f);
				Assert.Equal(1, PlayerHealth.Instance.Health);
				Assert.False(TutorialBossBattle.Instance.ShowTutorial);
			}
			// Cutlass 1 tapped first is out of order, so it is not marked selected; tapping 0, 1
			// and 2 then makes the attack.
			Tap("UI Root/Boss Battle/Cutlass 1");
			Assert.False(HostApp.Find("UI Root/Boss Battle/Cutlass 1").GetComponent<UICutlassElement>().AlreadySelected);
			for (int i = 0; i < 3; i++)
			{
				Tap("UI Root/Boss Battle/Cutlass " + i);
			}
			// Each attack but the last hides one boss health slot: hp03 after the first, hp02
			// after the second.
			Assert.True(iAttack == 2 || !HostApp.Find("UI Root/Boss Battle/Boss Health Bar/hp0" + (3 - iAttack) + "/slot").activeSelf);
		}
		Frames(3);
		Assert.Equal("tally", Application.loadedLevelName);
		SaveGameManager.Instance.Load();
		// Beating the chapter's boss saves the chapter's rank and keeps the level unlocked.
		Assert.Equal(ERangerRanks.eCadet, Profile.Rank);
		Assert.Equal(ELevels.eChapter1Level3, Profile.LastLevelUnlocked);
	}

	[Fact]
	public void BossBattle_DefencesNotBlockedCostHealth_SecondChanceThenLost_RetryStartsAtTheBoss()
	{
		Profile.IsUserNotFirstTime = true;
		Profile.SetConsumableAmount(Consumable.EType.SecondChance, 1);
		// CurrentScene is set so that Retry on the tally reloads this level.
		PlayerPrefs.SetString("CurrentScene", "NovaPrime_Ranger_L3");
		Load("NovaPrime_Ranger_L3", ELevels.eChapter1Level3);
		RunUntilShown(HudManager.Instance.guiBossBattle);
		// Two enemies passed on the way: the HUD's bar shows three slots, one of them full.
		Assert.Equal(1, PlayerHealth.Instance.Health);
		Assert.Equal(new[] { true, true, true, false, true, false }, HealthSlots());
		Wait(2f);
		// A swipe the wrong way, or one that does not start on the slider's handle, does not block.
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Boss Battle/Cutlass Slider/Handle"), FingerGestures.SwipeDirection.Left);
		FingerGestures.RaiseSwipe(HostApp.Find("UI Root/Boss Battle/Cutlass 0"), FingerGestures.SwipeDirection.Right);
		Wait(2f);
		// The unblocked defence empties the last health slot, which brings up the second chance
		// screen.
		Assert.False(HostApp.Find("UI Root/HUD/Health Bar/hp01/slot").activeSelf);
		Tap("UI Root/Second Chance/Use");
		// The second chance refills health to three and every slot of the bar.
		Assert.Equal(3, PlayerHealth.Instance.Health);
		Assert.Equal(new[] { true, true, true, true, true, true }, HealthSlots());
		// With no further blocks, the boss's defences drain health again, the run is lost and the
		// boss death flag is set.
		Wait(12f);
		Frames(3);
		Assert.Equal("tally", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("BossBattleDeath"));

		Tap("UI Root/Retry");
		Frames(3);
		Assert.Equal("NovaPrime_Ranger_L3", Application.loadedLevelName);
		RunUntilShown(HudManager.Instance.guiBossBattle);
		// The retry reaches the boss and shows the Try Again tutorial, which is driven by the flag
		// set above.
		Assert.True(HostApp.Find("UI Root/Tutorials/Try Again").activeSelf);
	}

	/// <summary>
	/// hp01 to hp03 of the HUD's health bar: each shown, and its slot shown.
	/// </summary>
	private static bool[] HealthSlots()
	{
		// Pairs come in order: hp01 shown, its slot shown, then the same for hp02 and hp03.
		return Enumerable.Range(1, 3).SelectMany(i => new[] { HostApp.Find("UI Root/HUD/Health Bar/hp0" + i).activeSelf, HostApp.Find("UI Root/HUD/Health Bar/hp0" + i + "/slot").activeSelf }).ToArray();
	}

	[Fact]
	public void LeavingForTheMenu_AddsTheRunToTheProfileAndSavesIt()
	{
		Load("Nova Prime_Ranger_T", ELevels.eMarathonChapter1);
		Wait(2.0f);
		// The seven coins become seven credits in the saved profile when leaving for the menu.
		PlayerProgressionManager.Instance.PickedCoins = 7;
		float fDistance = PlayerProgressionManager.Instance.Distance;
		Tap("UI Root/HUD/Pause");
		Tap("UI Root/Pause Menu/Main Menu");
		// The menu is reached through the loading scene, with the target stored in CurrentScene.
		Assert.Equal("menu", PlayerPrefs.GetString("CurrentScene"));
		Assert.Equal("loading", Application.loadedLevelName);
		SaveGameManager.Instance.Load();
		PlayerProfile saved = SaveGameManager.Instance.PlayerSlot;
		Assert.Equal(7.0f, saved.CreditsAmount);
		Assert.Equal(fDistance, saved.TotalDistance, 3);
		Assert.True(saved.TotalTimePlayed >= 2.0f);
	}

	[Fact]
	public void TutorialTrigger_StopsTheFootstepsUntilThePlayerLeavesIt()
	{
		Engine.RegisterResource("Audio/ePlayerPlayFootStep", new AudioClip());
		Load("NovaPrime_City_L3", ELevels.eChapter2Level3);
		Frames(2);

		AudioSource footsteps = GameObject.Find("CookeryLibrary").transform.Find("Player").GetComponent<AudioSource>();
		// SendMessage calls the trigger's handlers directly with this collider, without any
		// physics contact.
		Collider playerBase = Make<BoxCollider>("base");
		GameObject trigger = GameObject.Find("Tutorial_triggerObj");
		trigger.SendMessage("OnTriggerEnter", playerBase);
		Assert.False(footsteps.isPlaying);
		trigger.SendMessage("OnTriggerExit", playerBase);
		Frames(2);
		// The footsteps resume only after a couple of frames once the player has left the trigger.
		Assert.True(footsteps.isPlaying);
	}

	[Fact]
	public void Tally_ContinueRetryAndRankUp()
	{
		RalletecMobileAnalyticsManager.Initialize("1", "game", "id");
		Profile.IsUserNotFirstTime = true;
		Profile.LastLevelPlayed = ELevels.eChapter2Level3;
		Profile.Rank = ERangerRanks.eSergeant;
		// WonLevel set to 1 makes the tally show a won level.
		PlayerPrefs.SetInt("WonLevel", 1);
		Scenes.RegisterAll();
		Application.LoadLevel("tally");
		Frames(2);

		Tap("UI Root/Rank Up");
		Animation items = HostApp.Find("UI Root/Rank Up/Rank Items").GetComponent<Animation>();
		Assert.True(items.IsPlaying("PopUp_DailySupplyCrate_Items") && HostApp.Find("UI Root/Rank Up/Rank Logo").GetComponent<Animation>().IsPlaying("Tally_RankUp_Logo"));
		// The rank text's clip sets its pivot and rank halfway, through its events.
		UILabel rank = HostApp.Find("UI Root/Rank").GetComponent<UILabel>();
		// The rank label stays empty until the clip's event sets its key and pivot, about 0.6
		// seconds in.
		Assert.Equal("", rank.text);
		Wait(0.6f);
		Assert.Equal("Avatar_Title_Rank_Sergeant", rank.GetComponent<UILocalize>().key);
		Assert.Equal(UIWidget.Pivot.Left, rank.pivot);
		Wait(2.2f);
		// The rank items are still shown at 2.8 seconds and are hidden by 3.1.
		Assert.True(items.gameObject.activeSelf);
		Wait(0.3f);
		Assert.False(items.gameObject.activeSelf);

		Tap("UI Root/Retry");
		// Retrying a won level still sends Level_Won, labelled with the chapter and mission of the
		// last level played.
		Assert.Contains(RalletecMobileAnalyticsManager.SentEvents, e => e[0] == "Level_Won" && e[1] == "C_2_Mission_3;Retry");
		Frames(3);
		Application.LoadLevel("tally");
		Frames(2);
		Tap("UI Root/Continue");
		// Continue marks the menu as reached from the tally and goes through the loading scene.
		Assert.Equal(1, PlayerPrefs.GetInt("FromTally"));
		Assert.Equal("loading", Application.loadedLevelName);
		Frames(3);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void Tally_ShowsACompletedDailyChallengeOnceAndSetsTheNextValue()
	{
		Profile.DailyChallengeType = EDailyChallengeType.RunNumberofMeters;
		Profile.SetDailyChallengeValueToBeat(EDailyChallengeType.RunNumberofMeters, 1000);
		Profile.CurrentDailyChallengeCompleted = (int)PlayerProfile.DailyChallengeCompletittionStatus.Completed;
		Scenes.RegisterAll();
		Application.LoadLevel("tally");
		Frames(3);
		Assert.NotEqual("", HostApp.Find("UI Root/Daily Challenge/Text").GetComponent<UILabel>().text);
		SaveGameManager.Instance.Load();
		Assert.True(Profile.IsDailyChallengeCompletedMessageDisplayed());
		// After the completed message has been shown, the value to beat rises from 1000 to 1500
		// and is saved.
		Assert.Equal(1500.0f, Profile.GetDailyChallengeValueToBeat(EDailyChallengeType.RunNumberofMeters));
	}

	[Theory]
	[InlineData("Accept")]
	[InlineData("Cancel")]
	public void TutorialTally_StorePopupGrantsTheCreditsOrHides(string strButton)
	{
		Make<StoreManager>("StoreManager");
		Scenes.RegisterAll();
		Application.LoadLevel("tally_tutorial");
		Frames(2);
		float fPrice = StoreManager.Instance.GetConsumable(Consumable.EType.CreditMagnet).CreditPrice;
		// The popup offers the credit magnet's credit price, and Retry stays hidden while the
		// popup is up.
		Assert.Equal(fPrice.ToString(), HostApp.Find("UI Root/PopUp FTUE Store/Coins").GetComponent<UILabel>().text);
		Assert.False(HostApp.Find("UI Root/Retry").activeSelf);

		Tap("UI Root/PopUp FTUE Store/" + strButton);
		// The null-conditional test also passes when the popup has been destroyed rather than
		// hidden.
		Assert.False(HostApp.Find("UI Root/PopUp FTUE Store")?.activeSelf == true);
		if (strButton == "Cancel")
		{
			Assert.True(HostApp.Find("UI Root/Retry").activeSelf);
			return;
		}
		// Accepting grants credits equal to that price, records the first store popup and sets the
		// menu as the next scene.
		Assert.Equal(fPrice, Profile.CreditsAmount);
		Assert.Equal((int)EFTUEStoreType.eFTUEStore1, PlayerPrefs.GetInt("FTUEStore"));
		Assert.Equal("menu", PlayerPrefs.GetString("CurrentScene"));
	}
}
