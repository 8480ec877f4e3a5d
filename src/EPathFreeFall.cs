/// <summary>
/// Free-fall path kinds, fixed at 81 to 83 rather than by order.
/// </summary>
public enum EPathFreeFall
{
	FreeFallRockFree = 81,
	FreeFallRockUp = 82,
	FreeFallRockDoor = 83,
};
