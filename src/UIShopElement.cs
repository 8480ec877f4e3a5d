using UnityEngine;

/// <summary>
/// One item of the shop. Its buy buttons are the UIShopButtons below it; HudShop fills it on refresh.
/// </summary>
public class UIShopElement : MonoBehaviour
{
	public EStoreElementType m_Type = EStoreElementType.Consumable;
	public Consumable.EType m_ConsumableType = Consumable.EType.CreditMagnet;
	public Upgrade.EType m_UpgradeType = Upgrade.EType.CutlassDamage;
	public Unlock.EType m_UnlockType = Unlock.EType.NaviBandLvl1;
	public Premium.EType m_PremiumType = Premium.EType.KitaiSkin;
	public GemsPack.EType m_GemsPackType = GemsPack.EType.GemsPack1;

	/// <summary>
	/// Marks the copy of the item shown while it is locked.
	/// </summary>
	public bool m_LockedGUI = false;

	public UILabel m_Quantity;
	public GameObject m_Button;
	public GameObject[] m_UpgradeLevel = new GameObject[0];
	public UILabel m_DescriptionText;
	public UILabel m_DescriptionLockText;
	public string m_LocalizerKey;

	public UILabel m_CreditsPriceLabel;
	public UILabel m_JewelsPriceLabel;
	public UILabel m_MoneyPriceLabel;

	/// <summary>
	/// Prices of zero or below show " - ", the rest whole numbers.
	/// </summary>
	public void SetCreditsPriceLabel(float fPrice)
	{
		SetPriceLabel(m_CreditsPriceLabel, fPrice);
	}

	public void SetJewelsPriceLabel(float fPrice)
	{
		SetPriceLabel(m_JewelsPriceLabel, fPrice);
	}

	public void SetMoneyPriceLabel(string strPrice, string strCurrencySymbol)
	{
		if (m_MoneyPriceLabel != null)
		{
			m_MoneyPriceLabel.text = strCurrencySymbol + strPrice;
		}
	}

	public void SetDiscounted(bool bOnDiscount, string strDiscountText)
	{
		UIShopElementBackground bg = (m_Button != null) ? m_Button.GetComponent<UIShopElementBackground>() : null;
		if (bg == null || bg.m_Discount == null)
		{
			return;
		}

		NGUITools.SetActive(bg.m_Discount.gameObject, bOnDiscount);
		if (bg.m_DiscountLabel != null)
		{
			bg.m_DiscountLabel.text = bOnDiscount ? strDiscountText : string.Empty;
		}
	}

	/// <summary>
	/// A disabled button keeps its look greyed and its collider off, so it takes no taps.
	/// </summary>
	public void EnableBuyButtons(bool bWithCredits, bool bWithJewels, bool bWithMoney)
	{
		UIShopButton[] buttons = GetComponentsInChildren<UIShopButton>(true);
		foreach (UIShopButton button in buttons)
		{
			switch (button.m_Type)
			{
				case UIShopButton.EType.BuyWithCredits:
					button.SetEnabled(bWithCredits);
					break;
				case UIShopButton.EType.BuyWithJewels:
					button.SetEnabled(bWithJewels);
					break;
				case UIShopButton.EType.BuyWithMoney:
					button.SetEnabled(bWithMoney);
					break;
			}
		}
	}

	private void SetPriceLabel(UILabel label, float fPrice)
	{
		if (label != null)
		{
			label.text = fPrice > 0 ? fPrice.ToString("0") : " - ";
		}
	}
}
