/// <summary>
/// Zipline path kinds, fixed at 111 and 112 rather than by order.
/// </summary>
public enum EPathZipline
{
	Zip_Straight = 111,
	Zip_Down = 112,
};
