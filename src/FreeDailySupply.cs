/*
 * Holds inspector-set data for one daily supply reward: item type, quantity, chance value, icon
 * sprite name and localization key.
 */
using UnityEngine;

public class FreeDailySupply : MonoBehaviour {
		
	/// <summary>
	/// Values are explicit and non-contiguous, so adding or reordering members leaves each existing
	/// member's number unchanged.
	/// </summary>
	public enum EType
	{
		None 	   = 0,
		FenixWings = 7,
		FenixShield = 8,
		HealthGel = 10,
		DropZone	= 13,
		SecondChance = 14,
		
		SmallCreditPack = 15,
		MediumCreditPack = 16,
		BigCreditPack = 17,
		JewelPack = 18,
		CreditMagnet = 19,
		PsychGel = 20
		
	};

	public EType m_eType;
	public int m_Quantity = 1;
	public int m_Chance;
	public string m_SpriteIconName;
	public string m_LocalizerKey;
}
