/// <summary>
/// Turn and split path kinds, fixed at 50 to 52 rather than by order.
/// </summary>
public enum EPathTurn
{
	TurnLeft = 50,
	TurnRight = 51,
	Split = 52,
};
