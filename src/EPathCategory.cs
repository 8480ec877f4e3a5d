/// <summary>
/// The category of a piece is its PathType value divided by ten.
/// </summary>
public enum EPathCategory
{
	None = 0,
	Plain = 1,
	PlainRamp = 2,
	Obstacle = 3,
	ObstacleKill = 4,
	Turn = 5,
	Enemy = 6,
	Sideview = 7,
	Freefall = 8,
	SplitPath = 9,
	ActionSequence = 10,
	Zipline = 11,
	WallRun = 12,
};
