/// <summary>
/// Actions a UIButtonOnClick can be set to; the scene builders assign them through Click.
/// </summary>
public enum EUIButtonFunctions
{
	LoadLevel,
	LoadLevelWithoutLoading,
	Resume,
	Pause,
	Quit,
	PlayHaven,
	Close,
	UseSecondChance,
	CancelSecondChance,
	SaveFlush,
	StorePopUpPurchaseOk,
	CancelFTUEStore,
	AcceptFTUEStore,
}
