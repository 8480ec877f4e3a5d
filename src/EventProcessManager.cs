using UnityEngine;

/// <summary>
/// Run events that wait on distance: a power-up is due every m_fPowerupSpawnDistance metres, and the
/// Ursa distance restarts with each new jungle environment.
/// </summary>
public class EventProcessManager : MonoSingleton<EventProcessManager>
{
	public float m_fPowerupSpawnDistance = 250.0f;

	private float m_fPowerupResetDistance = 0.0f;
	private float m_fUrsaResetDistance = 0.0f;
	private bool m_bJungleLevel = false;

	public bool bPowerUpSpawned
	{
		get
		{
			return RunDistance() - m_fPowerupResetDistance >= m_fPowerupSpawnDistance;
		}
	}

	/// <summary>
	/// Called after a power-up is placed, and received from LevelGenerator's broadcast when a run starts.
	/// </summary>
	public void ResetPowerupSpawnDistance()
	{
		m_fPowerupResetDistance = RunDistance();
	}

	/// <summary>
	/// Received from LevelGenerator's broadcast when a run or a new environment starts.
	/// </summary>
	public void UrsaSpawnedResetDistanceData()
	{
		m_fUrsaResetDistance = RunDistance();
	}

	public void IsJungleLevel(bool bJungle)
	{
		m_bJungleLevel = bJungle;
	}

	private float RunDistance()
	{
		return MonoSingleton<PlayerProgressionManager>.Instance.Distance;
	}
}
