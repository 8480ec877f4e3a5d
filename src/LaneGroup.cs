using UnityEngine;

/// <summary>
/// One stretch of a piece that the player runs along, from Start to End in world space.
/// </summary>
public class LaneGroup
{
	private Vector3 m_vStart;
	private Vector3 m_vEnd;

	public LaneGroup(Vector3 vStart, Vector3 vEnd)
	{
		m_vStart = vStart;
		m_vEnd = vEnd;
	}

	public Vector3 Start
	{
		get
		{
			return m_vStart;
		}
	}

	public Vector3 End
	{
		get
		{
			return m_vEnd;
		}
	}
}
