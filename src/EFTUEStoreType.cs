/// <summary>
/// Stored in PlayerPrefs "FTUEStore"; 99 means no store tutorial is pending.
/// </summary>
public enum EFTUEStoreType
{
	eFTUEStore1,
	eFTUEStore2,
	eNoFTUE = 99,
};
