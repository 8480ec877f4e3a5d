using UnityEngine;

/// <summary>
/// The lane groups of a placed piece: the first runs from the entry to the turn point, the second
/// from there to the exit on the right, the third to the exit on the left; the extra lanes run
/// beside the first, one lane further out on each side.
/// </summary>
public class PathSpline : MonoBehaviour
{
	private LaneGroup m_FirstLaneGroup;
	private LaneGroup m_SecondLaneGroup;
	private LaneGroup m_ThirdLaneGroup;
	private LaneGroup m_RightExtraLane;
	private LaneGroup m_LeftExtraLane;

	public LaneGroup FirstLaneGroup { get { return m_FirstLaneGroup; } }
	public LaneGroup SecondLaneGroup { get { return m_SecondLaneGroup; } }
	public LaneGroup ThirdLaneGroup { get { return m_ThirdLaneGroup; } }
	public LaneGroup RightExtraLane { get { return m_RightExtraLane; } }
	public LaneGroup LeftExtraLane { get { return m_LeftExtraLane; } }

	public void ConfigPaths()
	{
		PathElement element = GetComponent<PathElement>();
		PathInfo info = GetComponent<PathInfo>();
		Vector3 vStart = transform.position;
		Quaternion qRotation = transform.rotation;

		Vector3 vTurn = vStart + qRotation * new Vector3(0.0f, element.bounds.y, element.bounds.z);
		Vector3 vRightExit = vStart + qRotation * element.bounds;
		Vector3 vLeftExit = vRightExit;
		// Only a T-split has a second exit.
		if (element.splitBounds != Vector3.zero)
		{
			Vector3 vSplitExit = vStart + qRotation * element.splitBounds;
			if (element.splitBounds.x >= element.bounds.x)
			{
				vRightExit = vSplitExit;
			}
			else
			{
				vLeftExit = vSplitExit;
			}
		}

		m_FirstLaneGroup = new LaneGroup(vStart, vTurn);
		m_SecondLaneGroup = new LaneGroup(vTurn, vRightExit);
		m_ThirdLaneGroup = new LaneGroup(vTurn, vLeftExit);

		Vector3 vSide = qRotation * Vector3.right * (info.m_RightSideOffset - info.m_CenterSideOffset);
		m_RightExtraLane = new LaneGroup(vStart + vSide, vTurn + vSide);
		m_LeftExtraLane = new LaneGroup(vStart - vSide, vTurn - vSide);
	}
}
