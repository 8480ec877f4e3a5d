using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TrackRulesTests : EngineTest
{
	/// <summary>
	/// A runner going 10 m a frame, so the run distance can be stepped.
	/// </summary>
	private static void MakeRunner()
	{
		CookeryLibrary.Instance.Initialize();
		Make<Player>("Player").m_fRunSpeed = 10.0f / Engine.FrameTime;
		Make<PlayerHealth>("PlayerHealth");
		Make<PlayerProgressionManager>("PlayerProgressionManager");
	}

	private static GameObject Prefab(string strPath, Action<GameObject> build)
	{
		GameObject go = Engine.NewPrefab(strPath.Split('/').Last());
		build(go);
		Engine.RegisterResource(strPath, go);
		return go;
	}

	/// <summary>
	/// A logic prefab for every piece, the art of one environment as its marathon list names it (a variant
	/// of a piece ends in _2, _3), and a coin.
	/// </summary>
	private static void MakeTrackPrefabs(EChunkType eChunk)
	{
		foreach (PathType eType in Enum.GetValues(typeof(PathType)))
		{
			Prefab("_Logic/" + eType, go =>
			{
				go.AddComponent<PathElement>().m_eType = eType;
				go.AddComponent<PathSpline>();
				go.AddComponent<PathInfo>();
			});
		}
		string strList = (Resources.Load("MarathonChunks/" + eChunk, typeof(TextAsset)) as TextAsset).text;
		foreach (string strName in strList.Split('\n').Where(s => s.Length > 0))
		{
			Prefab(eChunk + "/" + strName, go => go.AddComponent<PathMesh>().m_type = (PathType)Enum.Parse(typeof(PathType), Regex.Replace(strName, "_[0-9]+$", "")));
		}
		Prefab("Bonus/Coin", go => go.AddComponent<BonusItem>());
	}

	[Fact]
	public void PowerupIsDueEveryPowerupDistanceSinceTheLastReset()
	{
		MakeRunner();
		EventProcessManager events = Make<EventProcessManager>("EventProcessManager");
		events.m_fPowerupSpawnDistance = 100.0f;
		Frames(5);
		Assert.False(events.bPowerUpSpawned);

		Frames(10);
		Assert.True(events.bPowerUpSpawned);

		events.ResetPowerupSpawnDistance();
		Assert.False(events.bPowerUpSpawned);
		Frames(11);
		Assert.True(events.bPowerUpSpawned);

		events.gameObject.BroadcastMessage("ResetPowerupSpawnDistance");
		Assert.False(events.bPowerUpSpawned);
	}

	[Fact]
	public void SplitPathTurnIsAlwaysFollowedByAStraight()
	{
		LevelRulesManager rules = Make<LevelRulesManager>("LevelRulesManager");
		Assert.Equal(PathType.SplitPathStraight, rules.CheckRuleForSplitPath(PathType.SplitPathStart));
		Assert.Equal(PathType.SplitPathStraight, rules.CheckRuleForSplitPath(PathType.SplitPathTurnLeft));
		Assert.Equal(PathType.SplitPathStraight, rules.CheckRuleForSplitPath(PathType.SplitPathTurnRight));

		PathType[] eAfterStraight = Enumerable.Range(0, 200).Select(i => rules.CheckRuleForSplitPath(PathType.SplitPathStraight)).Distinct().OrderBy(e => e).ToArray();
		Assert.Equal(new[] { PathType.SplitPathStraight, PathType.SplitPathTurnLeft, PathType.SplitPathTurnRight }, eAfterStraight);
	}

	[Fact]
	public void CategoryEnumsMatchPathTypeAndItsBlock()
	{
		Type[] categories = { typeof(EPathPlain), typeof(EPathPlainRamp), typeof(EPathObstacle), typeof(EPathObstacleKill), typeof(EPathTurn), typeof(EPathSideView), typeof(EPathFreeFall), typeof(EPathActionSequence), typeof(EPathZipline), typeof(EPathWallRun) };
		foreach (Type category in categories)
		{
			foreach (object value in Enum.GetValues(category))
			{
				Assert.Equal(value.ToString(), ((PathType)(int)value).ToString());
			}
		}
		GameObject go = new GameObject("Mesh");
		PathMesh mesh = go.AddComponent<PathMesh>();
		mesh.m_type = PathType.Zip_Straight;
		Assert.Equal(EPathCategory.Zipline, mesh.Category);
		mesh.m_type = PathType.SplitPathEnd;
		Assert.Equal(EPathCategory.SplitPath, mesh.Category);
	}

	[Fact]
	public void SplitPieceLaneGroupsEndAtItsLeftAndRightExits()
	{
		GameObject go = new GameObject("Split");
		PathElement element = go.AddComponent<PathElement>();
		go.AddComponent<PathInfo>();
		PathSpline spline = go.AddComponent<PathSpline>();
		element.bounds = new Vector3(-10.0f, 0.0f, 10.0f);
		element.splitBounds = new Vector3(10.0f, 0.0f, 10.0f);
		go.transform.position = new Vector3(0.0f, 0.0f, 100.0f);

		spline.ConfigPaths();

		Assert.Equal(new Vector3(0.0f, 0.0f, 110.0f), spline.FirstLaneGroup.End);
		Assert.Equal(new Vector3(10.0f, 0.0f, 110.0f), spline.SecondLaneGroup.End);
		Assert.Equal(new Vector3(-10.0f, 0.0f, 110.0f), spline.ThirdLaneGroup.End);
		Assert.Equal(new Vector3(2.5f, 0.0f, 100.0f), spline.RightExtraLane.Start);
	}

	[Fact]
	public void EndlessTrackIsBuiltFromTheMarathonListAndRulesStartSequencesByDistance()
	{
		TerrainPool.Instance.Clear();
		MakeTrackPrefabs(EChunkType.NovaPrime_Ranger_T);
		SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eMarathonChapter1;
		MakeRunner();
		Make<GameLogic>("GameLogic");
		Make<EventProcessManager>("EventProcessManager");
		LevelRulesManager rules = Make<LevelRulesManager>("LevelRulesManager");
		rules.m_eRuleCategories = new[] { EPathCategory.Sideview };
		rules.m_fRuleDistances = new[] { 100.0f };
		GameObject generatorObject = new GameObject("LevelGenerator");
		generatorObject.SetActive(false);
		LevelGenerator generator = generatorObject.AddComponent<LevelGenerator>();
		generator.chunkTypeSequenceForMarathonMode = new List<EChunkType> { EChunkType.NovaPrime_Ranger_T };
		generatorObject.SetActive(true);

		Frames(1);

		// The opening run: five straights, each at the previous one's exit, each with a row of coins in one lane.
		for (int i = 0; i < 5; i++)
		{
			GameObject piece = GameObject.Find("Path" + i);
			Assert.Equal(PathType.Straight, piece.GetComponent<PathElement>().GetPathType());
			Assert.Equal(new Vector3(0.0f, 0.0f, 20.0f * i), piece.transform.position);
			BonusItem[] coins = piece.GetComponentsInChildren<BonusItem>();
			Assert.Equal(5, coins.Length);
			Assert.Single(coins.Select(c => c.transform.localPosition.x).Distinct());
		}

		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Plain));
		// The distance grows while the player passes no piece, so only this test asks the rules.
		MonoSingleton<Player>.Instance.enabled = false;
		Frames(11);
		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Turn));
		Assert.Equal(PathType.SideViewStart, rules.ProcessRules(EPathCategory.Plain));
		Assert.Equal(PathType.None, rules.ProcessRules(EPathCategory.Plain));
	}
}
