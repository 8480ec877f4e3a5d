/// <summary>
/// Obstacle path kinds, fixed at 30 and 31 rather than by order.
/// </summary>
public enum EPathObstacle
{
	ObstacleJump = 30,
	ObstacleSlide = 31,
};
