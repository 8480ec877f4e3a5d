/// <summary>
/// Wall-run path kinds, fixed at 120 and 121 rather than by order.
/// </summary>
public enum EPathWallRun
{
	WallRunLeft = 120,
	WallRunRight = 121,
};
