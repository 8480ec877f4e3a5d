using UnityEngine;

/// <summary>
/// A pickup placed on the track: coins, cards, gems and power-ups.
/// </summary>
public class BonusItem : MonoBehaviour
{
	public enum BonusItemType
	{
		kBonusItemCoin,
		kBonusItemCard,
		kBonusItemGem,
		kBonusItemMagnet,
		kBonusItemShield,
		kBonusItemWings,
	};

	public BonusItemType m_eType = BonusItemType.kBonusItemCoin;
}
