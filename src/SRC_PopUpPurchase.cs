/*
 * Backs a single message popup used by the store. Each Set method writes one localized message
 * into m_Text and records its kind, which MsgType exposes. The kind is recorded even when m_Text
 * is unassigned. SetYouBoughtText builds its message from the bought element's localized title,
 * and ShowCancelButton toggles the cancel button independently of the message.
 */
using UnityEngine;

public class SRC_PopUpPurchase : MonoSingleton<SRC_PopUpPurchase>
{
	public GameObject m_CancelButton = null;
	public UILabel m_Text = null;

	public enum EType
	{
		OutOfCredits,
		OutOfGems,
		BoughtSomething,
		FTUEStoreWelcomeOk,
		FTUEStoreCompleted
	}
	
	/// <summary>
	/// Kind of the last message set. It starts as OutOfCredits, the first enum value, until a Set
	/// method runs.
	/// </summary>
	EType m_Type;
	public EType MsgType
	{
		get
		{
			return m_Type;
		}
	}
	
	/// <summary>
	/// Does nothing when no cancel button is assigned.
	/// </summary>
	public void ShowCancelButton(bool bValue)
	{
		if (m_CancelButton != null)
		{
			m_CancelButton.SetActive(bValue);
		}
	}
	
	public void SetCantBuyWithCreditsText()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("StoreItem_Description_NotEnoughCoins");
		}
		// The out-of-credits and out-of-gems texts record separate kinds, unlike the tutorial
		// messages below.
		m_Type = EType.OutOfCredits;
	}
	
	public void SetCantBuyWithGemsText()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("StoreItem_Description_NotEnoughGems");
		}
		m_Type = EType.OutOfGems;
	}

	public void SetYouBoughtText(UIShopElement element)
	{
		if (m_Text != null)
		{
			string localizerKey = string.Empty;

			// The element's m_Type decides which subtype field is read, and that subtype picks the
			// title key. For example, an upgrade of type GlideJump gives
			// StoreItem_Upgr_GlideJump_Title.
			switch (element.m_Type)
			{
				case EStoreElementType.Consumable:
					switch (element.m_ConsumableType)
					{
						case Consumable.EType.CreditMagnet:
							localizerKey = "StoreItem_Cons_CreditMagnet_Title";
							break;
						case Consumable.EType.DropZone:
							localizerKey = "StoreItem_Cons_DropZone_Title";
							break;
						case Consumable.EType.FenixShield:
							localizerKey = "StoreItem_Cons_FenixShield_Title";
							break;
						case Consumable.EType.FenixWings:
							localizerKey = "StoreItem_Cons_FenixWings_Title";
							break;
						case Consumable.EType.HealthGel:
							localizerKey = "StoreItem_Cons_HealthGel_Title";
							break;
						case Consumable.EType.PsychGel:
							localizerKey = "StoreItem_Cons_CreditBooster_Title";
							break;
						case Consumable.EType.SecondChance:
							localizerKey = "StoreItem_Cons_SecondChance_Title";
							break;

					}
					break;

				case EStoreElementType.Upgrade:
					switch (element.m_UpgradeType)
					{
						case Upgrade.EType.CutlassDamage:
							localizerKey = "StoreItem_Upgr_CutlassDamage_Title";
							break;

						case Upgrade.EType.DropZoneUpgrade:
							localizerKey = "StoreItem_Upgr_DropZone_Title";
							break;
						case Upgrade.EType.GlideJump:
							localizerKey = "StoreItem_Upgr_GlideJump_Title";
							break;
						case Upgrade.EType.MagnetBoost:
							localizerKey = "StoreItem_Upgr_MagnetBooster_Title";
							break;
						case Upgrade.EType.Meditation:
							localizerKey = "StoreItem_Upgr_Meditation_Title";
							break;
						case Upgrade.EType.SlideRoll:
							localizerKey = "StoreItem_Upgr_SlideRoll_Title";
							break;
						case Upgrade.EType.SmallHealth:
							localizerKey = "StoreItem_Upgr_SmallHealth_Title";
							break;
					}
					break;

				case EStoreElementType.Unlock:
					switch (element.m_UnlockType)
					{
						case Unlock.EType.NaviBandLvl1:
							localizerKey = "StoreItem_Unlo_NaviBandLvl1_Title";
							break;
						case Unlock.EType.NaviBandLvl2:
							localizerKey = "StoreItem_Unlo_NaviBandLvl2_Title";
							break;
						case Unlock.EType.NaviBandLvl3:
							localizerKey = "StoreItem_Unlo_NaviBandLvl3_Title";
							break;
						case Unlock.EType.NaviBandLvl4:
							localizerKey = "StoreItem_Unlo_NaviBandLvl4_Title";
							break;
						case Unlock.EType.NaviBandLvl5:
							localizerKey = "StoreItem_Unlo_NaviBandLvl5_Title";
							break;
					}
					break;
				case EStoreElementType.Premium:
					switch (element.m_PremiumType)
					{
						case Premium.EType.KitaiSkin:
							localizerKey = "StoreItem_Prem_KitaiSkin_Title";
							break;
						case Premium.EType.CreditBooster:
							localizerKey = "StoreItem_Prem_CreditBooster_Title";
							break;
					}
					break;

			}

			// The localized item title is passed to string.Format, which places it into the
			// placeholder of the localized bought-message template.
			string localizedItem = Localization.Localize(localizerKey);
			
			m_Text.text = string.Format(Localization.Localize("PopUp_Text_Purchase_ItemBought"), localizedItem);
		}
		m_Type = EType.BoughtSomething;
	}


	//FTUEStore
	public void SetFTUEStore1Text()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("Tutorial_Store_01_Bought");
		}
		// Both tutorial completion messages record FTUEStoreCompleted, so MsgType does not tell
		// step 1 from step 2.
		m_Type = EType.FTUEStoreCompleted;
	}
	
	public void SetFTUEStore2Text()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("Tutorial_Store_02_Bought");
		}
		m_Type = EType.FTUEStoreCompleted;
	}
	
	public void SetFTUE1WelcomeText()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("Tutorial_Store_01_Welcome");
		}
		// Both tutorial welcome messages record FTUEStoreWelcomeOk, so their handling cannot
		// differ by MsgType.
		m_Type = EType.FTUEStoreWelcomeOk;
	}
	
	public void SetFTUE2WelcomeText()
	{
		if (m_Text != null)
		{
			m_Text.text = Localization.Localize("Tutorial_Store_02_Welcome");
		}
		m_Type = EType.FTUEStoreWelcomeOk;
	}
}
