/// <summary>
/// In order of promotion; ranks are compared as values.
/// </summary>
public enum ERangerRanks
{
	eRecruit,
	eCadet,
	eRanger1,
	eSergeant,
	eLieutenant,
	eCaptain,
	eColonel,
	eGeneral,
	ePrimeCommander,
}
