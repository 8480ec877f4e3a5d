/// <summary>
/// Five chapter values, numbered 0 to 4 in declaration order.
/// </summary>
public enum EChapters
{
	Chapter1,
	Chapter2,
	Chapter3,
	Chapter4,
	Chapter5,
}
