using UnityEngine;

/// <summary>
/// The level's rules for the next endless piece: the drop zone flag, the sequences started by run
/// distance, and the order of the pieces of a split path.
/// </summary>
public class LevelRulesManager : MonoSingleton<LevelRulesManager>
{
	/// <summary>
	/// Rule i starts a sequence of category m_eRuleCategories[i] every m_fRuleDistances[i] metres.
	/// </summary>
	public EPathCategory[] m_eRuleCategories = { EPathCategory.Zipline, EPathCategory.Sideview, EPathCategory.Freefall, EPathCategory.ActionSequence };
	public float[] m_fRuleDistances = { 400.0f, 700.0f, 1000.0f, 1300.0f };

	private float[] m_fNextRuleDistances;
	private bool m_bDropZoneActive = false;

	public bool DropZoneActive
	{
		get
		{
			return m_bDropZoneActive;
		}
		set
		{
			m_bDropZoneActive = value;
		}
	}

	/// <summary>
	/// The start piece of the first sequence that is due, once the track is back on plain ground
	/// (eCategory, the category of the last piece); None when no rule applies.
	/// </summary>
	public PathType ProcessRules(EPathCategory eCategory)
	{
		float fDistance = MonoSingleton<PlayerProgressionManager>.Instance.Distance;
		if (m_fNextRuleDistances == null || m_fNextRuleDistances.Length != m_fRuleDistances.Length)
		{
			m_fNextRuleDistances = (float[])m_fRuleDistances.Clone();
		}
		if (eCategory != EPathCategory.Plain)
		{
			return PathType.None;
		}
		for (int i = 0; i < m_eRuleCategories.Length; i++)
		{
			if (fDistance >= m_fNextRuleDistances[i])
			{
				m_fNextRuleDistances[i] = fDistance + m_fRuleDistances[i];
				return LevelGenerator.Instance.GetRandomFromCategory(m_eRuleCategories[i]);
			}
		}
		return PathType.None;
	}

	/// <summary>
	/// Within a split path a turn is always followed by a straight; after a straight any of the three.
	/// </summary>
	public PathType CheckRuleForSplitPath(PathType ePrevType)
	{
		if (ePrevType == PathType.SplitPathStart || ePrevType == PathType.SplitPathTurnLeft || ePrevType == PathType.SplitPathTurnRight)
		{
			return PathType.SplitPathStraight;
		}
		PathType[] eTypes = { PathType.SplitPathStraight, PathType.SplitPathTurnLeft, PathType.SplitPathTurnRight };
		return eTypes[Random.Range(0, eTypes.Length)];
	}
}
