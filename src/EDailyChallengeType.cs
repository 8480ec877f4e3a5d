/// <summary>
/// Three challenge kinds; their values 0 to 2 index PlayerProfile's three-slot target array.
/// </summary>
public enum EDailyChallengeType
{
	KillNumberOfEnemy,
	RunNumberofMeters,
	RunDistanceWithoutCollectingCredits,
}
