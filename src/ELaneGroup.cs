/// <summary>
/// Seven lane groups, numbered 0 to 6 in declaration order.
/// </summary>
public enum ELaneGroup
{
	ELaneGroupRoot,
	ELaneGroupSecond,
	ELaneGroupThird,
	ELaneGroupTurnRight,
	ELaneGroupTurnLeft,
	ELaneGroupSplitRight,
	ELaneGroupSplitLeft,
};
