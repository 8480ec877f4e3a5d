/// <summary>
/// Plain path kinds, fixed at 10 and 11 rather than by order.
/// </summary>
public enum EPathPlain
{
	Straight = 10,
	Straight_short = 11,
};
