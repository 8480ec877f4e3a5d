/// <summary>
/// Action-sequence path kinds, fixed at 101 and 102 rather than by order.
/// </summary>
public enum EPathActionSequence
{
	ActionSequenceStraight = 101,
	ActionSequenceJump = 102,
};
