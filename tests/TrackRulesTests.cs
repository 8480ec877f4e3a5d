/*
 * Checks the run's spacing rules by driving the engine frame by frame: powerup timing against the
 * distance run, which split-path piece may follow another, how the category enums line up with
 * PathType, and where a split piece's lane groups start and end. MakeRunner builds the player
 * objects those rules read, and each test advances Frames after setting its fields.
 */
using System;
using System.Linq;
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
		// At 10 m per frame, N frames cover 10·N m, so distances in the tests are counted in
		// frames.
		Make<Player>("Player").m_fRunSpeed = 10.0f / Engine.FrameTime;
		Make<PlayerHealth>("PlayerHealth");
		Make<PlayerProgressionManager>("PlayerProgressionManager");
	}

	[Fact]
	public void PowerupIsDueEveryPowerupDistanceSinceTheLastReset()
	{
		MakeRunner();
		EventProcessManager events = Make<EventProcessManager>("EventProcessManager");
		events.m_fPowerupSpawnDistance = 100.0f;
		// 5 frames is 50 m, short of the 100 m spacing; after 10 more the total of 150 m passes
		// it.
		Frames(5);
		Assert.False(events.bPowerUpSpawned);

		Frames(10);
		Assert.True(events.bPowerUpSpawned);

		events.ResetPowerupSpawnDistance();
		Assert.False(events.bPowerUpSpawned);
		// After a reset the count restarts: 11 frames gives 110 m, which passes 100 m again.
		Frames(11);
		Assert.True(events.bPowerUpSpawned);

		// The reset must also work when called by name through BroadcastMessage, not only
		// directly.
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

		// 200 draws are taken so every successor that is allowed after a straight shows up in the
		// distinct set.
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
				// Each category value must have the same name as the PathType with the same
				// number, so casting between them keeps the meaning.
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

		// Example: with the piece at z 100 and bounds reaching z 10, every lane group ends at z
		// 110; the groups sit at x 0, at the split's x 10 and at the bounds' x -10.
		spline.ConfigPaths();

		Assert.Equal(new Vector3(0.0f, 0.0f, 110.0f), spline.FirstLaneGroup.End);
		Assert.Equal(new Vector3(10.0f, 0.0f, 110.0f), spline.SecondLaneGroup.End);
		Assert.Equal(new Vector3(-10.0f, 0.0f, 110.0f), spline.ThirdLaneGroup.End);
		Assert.Equal(new Vector3(2.5f, 0.0f, 100.0f), spline.RightExtraLane.Start);
	}
}
