/// <summary>
/// Ramp path kinds, fixed at 20 and 21 rather than by order.
/// </summary>
public enum EPathPlainRamp
{
	RampUp = 20,
	RampDown = 21,
};
