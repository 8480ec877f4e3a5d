/// <summary>
/// Five chunk environment types, numbered 0 to 4 in declaration order.
/// </summary>
public enum EChunkType
{
	NovaPrime_Ranger_T,
	NovaPrime_City,
	NovaPrime_Tangredi_J,
	Iphitos_Wildlands,
	Iphitos_Research_Facility,
};
