using UnityEngine;

/// <summary>
/// A buy button of the unlock popup. Without enough gems, the jewels button opens the store with
/// the can't-buy popup instead.
/// </summary>
public class UIUnlockLevelButton : MonoBehaviour
{
	public enum EType
	{
		BuyWithCredits,
		BuyWithJewels,
	}

	public EType m_Type = EType.BuyWithCredits;

	public void OnClick()
	{
		SRC_PopUpMarathonUnlocked popUp = MonoSingleton<SRC_PopUpMarathonUnlocked>.Instance;
		popUp.gameObject.SetActive(false);

		if (m_Type == EType.BuyWithJewels && !popUp.bHasGems)
		{
			// UIButtonManager's Close of "PopUp Purchase" reads this flag to restore the menu.
			PlayerPrefs.SetInt("NoGemsMarathonGUI", 1);
			MenusGOHelper menus = MonoSingleton<MenusGOHelper>.Instance;
			NGUITools.SetActive(menus.CurrentMenu, false);
			NGUITools.SetActive(menus.StoreMenu, true);
			HudShopsManager.Instance.Initialize(HudShopsManager.EShopType.HudMenuShop);
			MonoSingleton<HudShop>.Instance.ShowCantBuyPopUpMarathon();
		}
		else
		{
			popUp.OnUnlockBought(m_Type);
		}
	}
}
