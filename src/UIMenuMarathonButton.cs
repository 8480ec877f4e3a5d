using UnityEngine;

/// <summary>
/// A marathon chapter button: locked until its marathon unlock is owned. A click loads the level,
/// or, while locked, opens the unlock popup with this button as its caller.
/// </summary>
public class UIMenuMarathonButton : MonoBehaviour
{
	/// <summary>
	/// The single-environment endless levels, by marathon chapter.
	/// </summary>
	private static readonly string[] LEVEL_NAMES = { "Nova Prime_Ranger_T", "Nova Prime_City", "Nova Prime_Tangredi_J", "Iphitos_Wildlands", "Iphitos_Research_Facility" };

	public Unlock.EType m_Level = Unlock.EType.MarathonLvl1;
	public GameObject m_LockedGUI;
	public SRC_PopUpMarathonUnlocked m_BuyPopUp;

	private bool m_bLocked = true;

	public void CheckStatus()
	{
		SetLocked(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(m_Level) < 1);
	}

	public void SetLocked(bool bLocked)
	{
		m_bLocked = bLocked;
		if (m_LockedGUI != null)
		{
			NGUITools.SetActive(m_LockedGUI, bLocked);
		}
	}

	/// <summary>
	/// The level is set as the last played either way, so the popup's analytics name its chapter.
	/// </summary>
	public void OnClick()
	{
		int iChapter = m_Level - Unlock.EType.MarathonLvl1;
		SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eMarathonChapter1 + iChapter;

		if (m_bLocked)
		{
			ShowBuyPopUp();
		}
		else
		{
			UIButtonManager.Instance.OnClick(EUIButtonFunctions.LoadLevel, LEVEL_NAMES[iChapter]);
		}
	}

	private void ShowBuyPopUp()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		Unlock item = MonoSingleton<StoreManager>.Instance.GetUnlock(m_Level);

		m_BuyPopUp.CallerButton = this;
		m_BuyPopUp.SetJewelsPriceLabel(item.JewelPrice);
		m_BuyPopUp.SetCreditsPriceLabel(item.CreditPrice);
		m_BuyPopUp.EnableBuyButton(item.JewelPrice > 0 && item.JewelPrice <= profile.JewelsAmount,
			item.CreditPrice > 0 && item.CreditPrice <= profile.CreditsAmount);
		m_BuyPopUp.SetChapterTitle("StoreItem_Unlo_" + m_Level.ToString() + "_Title");
		m_BuyPopUp.gameObject.SetActive(true);

		if (MonoSingleton<MenusGOHelper>.Instance != null)
		{
			// Backing out of a no-gems store visit returns to the marathon menu.
			MonoSingleton<MenusGOHelper>.Instance.CurrentMenu = MonoSingleton<MenusGOHelper>.Instance.MarathonModeMenu;
			MonoSingleton<MenusGOHelper>.Instance.PreviousMenu = MonoSingleton<MenusGOHelper>.Instance.StoreMenu;
		}
	}
}
