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

	private ELevels MarathonLevel
	{
		get
		{
			switch (m_Level)
			{
				case Unlock.EType.MarathonLvl2: return ELevels.eMarathonChapter2;
				case Unlock.EType.MarathonLvl3: return ELevels.eMarathonChapter3;
				case Unlock.EType.MarathonLvl4: return ELevels.eMarathonChapter4;
				case Unlock.EType.MarathonLvl5: return ELevels.eMarathonChapter5;
				default: return ELevels.eMarathonChapter1;
			}
		}
	}

	/// <summary>
	/// The level is set as the last played either way, so the popup's analytics name its chapter.
	/// </summary>
	public void OnClick()
	{
		ELevels eLevel = MarathonLevel;
		SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = eLevel;

		if (m_bLocked)
		{
			ShowBuyPopUp();
		}
		else
		{
			UIButtonManager.Instance.OnClick(EUIButtonFunctions.LoadLevel, LEVEL_NAMES[eLevel - ELevels.eMarathonChapter1]);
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
