using UnityEngine;

/// <summary>
/// What the run has gained so far: the coins picked up and the distance run, shown by the HUD's
/// labels.
/// </summary>
public class PlayerProgressionManager : MonoSingleton<PlayerProgressionManager>
{
	public UILabel m_DistanceLabel;
	public UILabel m_CoinsLabel;

	private int m_iPickedCoins = 0;
	private float m_fDistance = 0.0f;
	private bool m_bHasActionSequence = false;

	/// <summary>
	/// Picking a coin ends the run without credits of the daily challenge.
	/// </summary>
	public int PickedCoins
	{
		set
		{
			if (value > m_iPickedCoins && DailyChallengesManager.Instance != null)
			{
				DailyChallengesManager.Instance.ResetChallenge(EDailyChallengeType.RunDistanceWithoutCollectingCredits);
			}
			m_iPickedCoins = value;
			m_CoinsLabel.text = m_iPickedCoins.ToString();
		}

		get
		{
			return m_iPickedCoins;
		}
	}

	public float Distance
	{
		get
		{
			return m_fDistance;
		}
	}

	public bool HasActionSequence
	{
		set
		{
			m_bHasActionSequence = value;
		}

		get
		{
			return m_bHasActionSequence;
		}
	}

	/// <summary>
	/// The distance grows with the player's speed while it runs (a pause stops the time, and so the
	/// distance), and counts for the daily challenges of distance.
	/// </summary>
	void Update()
	{
		if (MonoSingleton<Player>.Instance.CanDoActions)
		{
			float fStep = MonoSingleton<Player>.Instance.m_fRunSpeed * Time.deltaTime;
			m_fDistance += fStep;
			m_DistanceLabel.text = ((int)m_fDistance).ToString();
			if (LevelGenerator.Instance != null)
			{
				LevelGenerator.Instance.currentEnvDistance += fStep;
			}
			if (DailyChallengesManager.Instance != null)
			{
				DailyChallengesManager.Instance.UpdateChallenge(EDailyChallengeType.RunNumberofMeters, fStep);
				DailyChallengesManager.Instance.UpdateChallenge(EDailyChallengeType.RunDistanceWithoutCollectingCredits, fStep);
			}
		}
	}
}
