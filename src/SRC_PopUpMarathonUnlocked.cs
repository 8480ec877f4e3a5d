/*
 * Backs the unlock popup for two kinds of caller: a marathon-level button, or a story level button
 * whose chapter bonus secret level is being bought. The two caller properties clear each other, so
 * at most one is set, and OnUnlockBought acts on whichever it finds, checking the marathon caller
 * first. The label and button setters prepare the popup's prices, chapter title and credit button
 * state. OnUnlockBought deducts the price, reports the purchase to StoreManager, and then either
 * unlocks the marathon button or loads the bonus level.
 */
using UnityEngine;

public class SRC_PopUpMarathonUnlocked : MonoSingleton<SRC_PopUpMarathonUnlocked>
{
	//This is the button calling the popup.
	UIMenuMarathonButton m_CallerButton = null;

	//This is the levelButton calling the popup.
	SRC_LevelSectionLoadLevel m_StoryCallerButton = null;

	//Buy buttons
	public GameObject m_ButtonCredits = null;
	public GameObject m_ButtonJewels = null;
	public UILabel m_JewelPriceLabel;
	public UILabel m_CreditPriceLabel;
	public UILocalize m_ChapterName = null;

	/// <summary>
	/// Only records whether jewels may be used. EnableBuyButton sets it but never touches the jewel
	/// button's collider.
	/// </summary>
	public bool bHasGems = false;

	public UIMenuMarathonButton CallerButton
	{
		get
		{
			return m_CallerButton;
		}
		set
		{
			m_CallerButton = value;
			m_StoryCallerButton = null;
		}
	}
	public SRC_LevelSectionLoadLevel StoryCallerButton
	{
		get
		{
			return m_StoryCallerButton;
		}
		set
		{
			m_StoryCallerButton = value;
			m_CallerButton = null;
		}
	}

	//Sets the value in the label
	public void SetJewelsPriceLabel(float fPrice)
	{
		if (m_ButtonJewels != null && m_JewelPriceLabel != null)
		{
			// A price of zero or less shows " - "; any other price is rounded to a whole number,
			// so 12.6 shows as 13. Nothing is written unless both the button and its label are
			// assigned.
			if (fPrice > 0)
			{
				m_JewelPriceLabel.text = fPrice.ToString("0");
			}
			else
			{
				m_JewelPriceLabel.text = " - ";
			}
		}
	}
	
	//Sets the value in the label
	public void SetCreditsPriceLabel(float fPrice)
	{
		if (m_ButtonCredits != null && m_CreditPriceLabel != null)
		{
			if (fPrice > 0)
			{
				m_CreditPriceLabel.text = fPrice.ToString("0");
			}
			else
			{
				m_CreditPriceLabel.text = " - ";
			}
		}
	}

	public void SetChapterTitle(string localizerKey)
	{
		if (m_ChapterName != null)
		{
			m_ChapterName.key = localizerKey;
			m_ChapterName.Localize();
		}
	}
	
	//disables buttons on purchases
	public void EnableBuyButton(bool bWithJewels, bool bWithCredits)
	{
		if (m_ButtonJewels != null)
		{
			bHasGems = bWithJewels;
		}

		if (m_ButtonCredits != null)
		{
			BoxCollider boxCollider = m_ButtonCredits.GetComponent<BoxCollider>();
			
			if(boxCollider)
			{
				boxCollider.enabled = bWithCredits;
			}
		}
	}
	
	/// <summary>
	/// Reads the marathon caller's unlock, so CallerButton must be set.
	/// </summary>
	public float GetGemPrice()
	{
		return MonoSingleton<StoreManager>.Instance.GetUnlock(m_CallerButton.m_Level).JewelPrice;
	}
	
	//Buying action
	public void OnUnlockBought(UIUnlockLevelButton.EType eType)
	{
		if (m_CallerButton != null)
		{
			PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
			float fPrice = 0;
			string strCurrency = string.Empty;

			// The matching balance drops by the unlock's price. Any other button type leaves the
			// price at 0 and the currency empty.
			switch (eType)
			{
				case UIUnlockLevelButton.EType.BuyWithCredits:
					fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(m_CallerButton.m_Level).CreditPrice;
					profile.CreditsAmount -= fPrice;
					strCurrency = "Coins";
					break;
					
				case UIUnlockLevelButton.EType.BuyWithJewels:
					fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(m_CallerButton.m_Level).JewelPrice;
					profile.JewelsAmount -= fPrice;
					strCurrency = "Gems";
					break;
			}
			
			// StoreManager receives the price truncated to an int, so 12.9 is reported as 12,
			// together with the currency tag Coins or Gems.
			MonoSingleton<StoreManager>.Instance.OnUnlockBought(m_CallerButton.m_Level, (int)fPrice, strCurrency);

			// The button is unlocked first, then CheckStatus refreshes it from its new state.
			m_CallerButton.SetLocked(false);

			m_CallerButton.CheckStatus();

			int nLevelMarathon = 0;
			switch (m_CallerButton.m_Level)
			{
				case Unlock.EType.MarathonLvl1:
					nLevelMarathon = 1;
					break;
				case Unlock.EType.MarathonLvl2:
					nLevelMarathon = 2;
					break;
				case Unlock.EType.MarathonLvl3:
					nLevelMarathon = 3;
					break;
				case Unlock.EType.MarathonLvl4:
					nLevelMarathon = 4;
					break;
				case Unlock.EType.MarathonLvl5:
					nLevelMarathon = 5;
					break;
				default:
				break;
			}
		}
		else if (m_StoryCallerButton != null)
		{
			Unlock.EType eUnlock = Unlock.EType.NaviBandLvl1;
			ELevels levelReferenceToUse = ELevels.eChapter1Level4;
			string strLevelToUnlock = "NovaPrime_Ranger_LBonus1"; //Default, set the Bonus 1 Secret level.
			// Chapters 1 to 5 each pick their NaviBand unlock, level-4 reference and bonus scene.
			// Any other chapter logs a warning and keeps chapter 1's values.
			switch (SRC_LevelSectionLoadLevel.selectedChapter)
			{
				case 1:
					eUnlock = Unlock.EType.NaviBandLvl1;
					levelReferenceToUse = ELevels.eChapter1Level4;
					strLevelToUnlock = "NovaPrime_Ranger_LBonus1";
					break;
				case 2:
					eUnlock = Unlock.EType.NaviBandLvl2;
					levelReferenceToUse = ELevels.eChapter2Level4;
					strLevelToUnlock = "NovaPrime_City_LBonus1";
					break;
				case 3:
					eUnlock = Unlock.EType.NaviBandLvl3;
					levelReferenceToUse = ELevels.eChapter3Level4;
					strLevelToUnlock = "Nova_Tangredi_LBonus1";
					break;
				case 4:
					eUnlock = Unlock.EType.NaviBandLvl4;
					levelReferenceToUse = ELevels.eChapter4Level4;
					strLevelToUnlock = "Iphitos_Wildland_LBonus1";
					break;
				case 5:
					eUnlock = Unlock.EType.NaviBandLvl5;
					levelReferenceToUse = ELevels.eChapter5Level4;
					strLevelToUnlock = "Iphitos_lab_LBonus1";
					break;
				default:
					Debug.LogWarning("SRC_PopUpMarathonUnlocked - Secret level was not set correctly!");
					break;

			}

			PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
			float fPrice = 0;
			string strCurrency = string.Empty;
			
			switch (eType)
			{
				case UIUnlockLevelButton.EType.BuyWithCredits:
					fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(eUnlock).CreditPrice;
					profile.CreditsAmount -= fPrice;
					strCurrency = "Coins";
					break;
					
				case UIUnlockLevelButton.EType.BuyWithJewels:
					fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(eUnlock).JewelPrice;
					profile.JewelsAmount -= fPrice;
					strCurrency = "Gems";
					break;
			}
			
			MonoSingleton<StoreManager>.Instance.OnUnlockBought(eUnlock, (int)fPrice, strCurrency);

			// LastLevelPlayed is set to the chapter's level-4 reference before the bonus scene is
			// loaded.
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = levelReferenceToUse;
			UIButtonManager.Instance.LoadLevel(strLevelToUnlock);
		}
	}

}
