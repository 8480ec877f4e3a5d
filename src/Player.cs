using UnityEngine;

/// <summary>
/// The runner: its state and the running, free fall and zip line sounds of the "Player" sound book.
/// </summary>
public class Player : MonoSingleton<Player>
{
	/// <summary>
	/// The state the player is in, by name ("Run", "Freefall", "FreeFall_Damage", "FreeFall_Dead", "ZipLine").
	/// </summary>
	public class PlayerStates
	{
		private string m_strState = string.Empty;

		public bool IsInState(string strState)
		{
			return m_strState == strState;
		}

		public void SetState(string strState)
		{
			m_strState = strState;
		}
	}

	public float m_fRunSpeed = 10.0f;
	public PlayerStates m_playerStates = new PlayerStates();

	public bool CanDoActions
	{
		get
		{
			return m_playerStates.IsInState("Run");
		}
	}

	private float m_fPieceEnd = 0.0f;

	/// <summary>
	/// A new run starts a new track.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		TerrainPool.Instance.Clear();
	}

	void Start()
	{
		StartRunning();
	}

	public void StartRunning()
	{
		m_playerStates.SetState("Run");
		PlayFootStepAudio();
	}

	/// <summary>
	/// The run stops (health out, or the end of the track): no distance, no pieces passed, no footsteps.
	/// </summary>
	public void StopRunning()
	{
		StopFootStepAudio();
		m_playerStates.SetState("Stopped");
	}

	void OnEnable()
	{
		FingerGestures.OnGestureEvent += OnGesture;
	}

	void OnDisable()
	{
		FingerGestures.OnGestureEvent -= OnGesture;
	}

	/// <summary>
	/// The run passes the piece it is on once its distance reaches the piece's exit: the piece's coins are
	/// picked up and an enemy still standing hurts. The player then takes the next piece's place, or at a
	/// story level's End the boss battle starts (a chapter's third level, the boss retry) or the run is won.
	/// </summary>
	void Update()
	{
		GameObject piece = TerrainPool.Instance.CurrentUsedPiece;
		if (!piece || !CanDoActions)
		{
			return;
		}
		PathElement element = piece.GetComponent<PathElement>();
		if ((!element.nextChunk && element.GetPathType() != PathType.End) || MonoSingleton<PlayerProgressionManager>.Instance.Distance < m_fPieceEnd + element.bounds.magnitude)
		{
			return;
		}
		m_fPieceEnd += element.bounds.magnitude;
		element.Pass();
		if (element.nextChunk)
		{
			TerrainPool.Instance.SetNextPiecePath();
			transform.position = element.nextChunk.transform.position;
			transform.rotation = element.nextChunk.transform.rotation;
		}
		else if (CanDoActions)
		{
			StopRunning();
			int iChapter, iMission;
			AnalyticsHelper.SetChapterAndMission(out iChapter, out iMission);
			if (iMission == 3 || MonoSingleton<TutorialTryAgain>.Instance.BossBattleDeath)
			{
				MonoSingleton<HudManager>.Instance.guiBossBattle.GetComponent<HudBossBattle>().StartBattle();
			}
			else
			{
				MonoSingleton<GameLogic>.Instance.EndRun(true);
			}
		}
	}

	/// <summary>
	/// A left or right swipe picks the exit of the T-split the track waits on; a tap on an enemy of a
	/// piece cuts it down.
	/// </summary>
	private void OnGesture(Gesture gesture)
	{
		if (gesture is TapGesture && CanDoActions && gesture.Selection != null && gesture.Selection.transform.parent != null)
		{
			PathElement element = gesture.Selection.transform.parent.GetComponent<PathElement>();
			if (element != null)
			{
				element.CutDown(gesture.Selection);
			}
		}
		SwipeGesture swipe = gesture as SwipeGesture;
		LevelGenerator generator = LevelGenerator.Instance;
		if (swipe != null && generator != null && generator.WaitOnTSplit && (swipe.Direction == FingerGestures.SwipeDirection.Left || swipe.Direction == FingerGestures.SwipeDirection.Right))
		{
			generator.SplitTDirection = swipe.Direction == FingerGestures.SwipeDirection.Left ? PathType.TurnLeft : PathType.TurnRight;
			generator.WaitOnTSplit = false;
		}
	}

	public void PlayFootStepAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayFootStep);
	}

	public void StopFootStepAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopFootStep);
	}

	public void PlayFreeFallAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayFreeFall);
	}

	public void StopFreeFallAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopFreeFall);
	}

	public void PlayZipLineAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayZipLine);
	}

	public void StopZipLineAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopZipLine);
	}

	private void ExecuteRecipe(Recipe.ERecipeName eRecipe)
	{
		CookeryLibrary.Instance.GetBook("Player").ExecuteRecipe(eRecipe);
	}
}
