using UnityEngine;

/// <summary>
/// Sideways offsets of the left, centre and right lanes of a piece, in its local space.
/// </summary>
public class PathInfo : MonoBehaviour
{
	public float m_LeftSideOffset = -2.5f;
	public float m_CenterSideOffset = 0.0f;
	public float m_RightSideOffset = 2.5f;
}
