/// <summary>
/// Side-view path kinds, fixed at 71 and 72 rather than by order.
/// </summary>
public enum EPathSideView
{
	SideViewStraight = 71,
	SideViewJump = 72,
};
