using UnityEngine;

/// <summary>
/// A buy button below its UIShopElement. A tap buys when the balance covers the price, otherwise it
/// opens the can't-buy popup; gem packs are paid with money and always go to the purchase.
/// </summary>
public class UIShopButton : MonoBehaviour
{
	public enum EType
	{
		BuyWithCredits,
		BuyWithJewels,
		BuyWithMoney,
	};

	public EType m_Type = EType.BuyWithCredits;

	public void SetEnabled(bool bEnabled)
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider)
		{
			boxCollider.enabled = bEnabled;
		}

		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.UpdateColor(bEnabled, true);
		}
	}

	void OnClick()
	{
		UIShopElement element = FindElement();
		if (element == null)
		{
			Debug.LogWarning("UIShopButton OnClick() - No UIShopElement above " + name);
			return;
		}

		if (m_Type == EType.BuyWithMoney)
		{
			HudShopsManager.Instance.OnBuyButtonClick(this, element);
			return;
		}

		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		float fBalance = (m_Type == EType.BuyWithCredits) ? profile.CreditsAmount : profile.JewelsAmount;
		float fPrice = GetPrice(element);
		if (fPrice < 0)
		{
			return;
		}

		if (fPrice <= fBalance)
		{
			HudShopsManager.Instance.OnBuyButtonClick(this, element);
		}
		else
		{
			HudShopsManager.Instance.ShowCantBuyPopUp(this, element);
		}
	}

	private UIShopElement FindElement()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIShopElement element = t.GetComponent<UIShopElement>();
			if (element != null)
			{
				return element;
			}
		}
		return null;
	}

	/// <summary>
	/// The price in this button's currency, or -1 when the store does not hold the item.
	/// </summary>
	private float GetPrice(UIShopElement element)
	{
		StoreManager store = MonoSingleton<StoreManager>.Instance;
		bool bCredits = (m_Type == EType.BuyWithCredits);

		switch (element.m_Type)
		{
			case EStoreElementType.Consumable:
				Consumable consumable = store.GetConsumable(element.m_ConsumableType);
				if (consumable != null)
				{
					return bCredits ? consumable.CreditPrice : consumable.JewelPrice;
				}
				break;
			case EStoreElementType.Upgrade:
				Upgrade upgrade = store.GetUpgrade(element.m_UpgradeType);
				if (upgrade != null)
				{
					return bCredits ? upgrade.GetCreditPrice(upgrade.NextLevel) : upgrade.GetJewelsPrice(upgrade.NextLevel);
				}
				break;
			case EStoreElementType.Unlock:
				Unlock unlock = store.GetUnlock(element.m_UnlockType);
				if (unlock != null)
				{
					return bCredits ? unlock.CreditPrice : unlock.JewelPrice;
				}
				break;
			case EStoreElementType.Premium:
				Premium premium = store.GetPremium(element.m_PremiumType);
				if (premium != null)
				{
					return bCredits ? premium.CreditPrice : premium.JewelPrice;
				}
				break;
		}
		return -1.0f;
	}
}
