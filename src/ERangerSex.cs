/// <summary>
/// The ranger's sex; eNone (value 0) is the profile's unset value and the value ResetRanger
/// restores.
/// </summary>
public enum ERangerSex
{
	eNone,
	eMale,
	eFemale,
}
