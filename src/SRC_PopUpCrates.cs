/*
 * Fills the daily-supply popup once on Start from FreeDailySupplyManager. For each supply index it
 * writes the quantity, icon sprite and localized name into the slot with that index, so every
 * array needs at least m_NumberOfSupplies entries.
 */
using UnityEngine;

public class SRC_PopUpCrates : MonoSingleton<SRC_PopUpCrates>
{
	public UISprite[] m_ItemSprites;
	public UILabel[] m_QuantityLabels;
	public UILocalize[] m_NameLabels;

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < MonoSingleton<FreeDailySupplyManager>.Instance.m_NumberOfSupplies; i++)
		{
			FreeDailySupply currentSupply = MonoSingleton<FreeDailySupplyManager>.Instance.GetDailySupply(i);
			m_QuantityLabels[i].text = currentSupply.m_Quantity.ToString();
			m_ItemSprites[i].spriteName = currentSupply.m_SpriteIconName;
			m_ItemSprites[i].MarkAsChanged();
			m_NameLabels[i].key = currentSupply.m_LocalizerKey;
			m_NameLabels[i].Localize();
		}
	}

}
