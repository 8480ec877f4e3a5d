/// <summary>
/// Killing-obstacle path kinds, fixed at 40 and 41 rather than by order.
/// </summary>
public enum EPathObstacleKill
{
	ObstacleKillGap = 40,
	ObstacleKillWall = 41,
};
