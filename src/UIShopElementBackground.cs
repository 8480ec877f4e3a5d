using UnityEngine;

/// <summary>
/// Sits on a shop element's button background and holds its discount badge.
/// </summary>
public class UIShopElementBackground : MonoBehaviour
{
	public UISprite m_Discount;
	public UILabel m_DiscountLabel;
}
