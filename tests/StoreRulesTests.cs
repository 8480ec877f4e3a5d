using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's rules: the catalogue, what a purchase does to the profile, the discount counts, the
/// buy buttons' balance check and the gem packs' billing answer.
/// </summary>
public class StoreRulesTests : EngineTest
{
	private readonly StoreManager m_Store;
	private readonly PlayerProfile m_Profile;

	public StoreRulesTests()
	{
		SaveGameManager.Instance.Load();
		m_Profile = SaveGameManager.Instance.PlayerSlot;
		m_Store = Make<StoreManager>("StoreManager");
	}

	private HudShop MakeShop()
	{
		HudShop shop = Make<HudShop>("Shop");
		shop.Consumables_Panel = Make<UIDraggablePanel>("Consumables", shop.transform);
		shop.Upgrades_Panel = Make<UIDraggablePanel>("Upgrades", shop.transform);
		shop.Premiums_Panel = Make<UIDraggablePanel>("Premiums", shop.transform);
		shop.GemsPack_Panel = Make<UIDraggablePanel>("GemsPacks", shop.transform);
		shop.popupWaiting = new GameObject("Waiting");
		shop.popupFailed = new GameObject("Failed");
		Make<UILocalize>("Description", shop.popupFailed.transform);
		shop.labelStoreError = Make<UILabel>("Error", shop.transform);
		shop.m_PopUpPurchase = Make<SRC_PopUpPurchase>("PopUp Purchase");
		shop.m_PopUpPurchase.gameObject.SetActive(false);
		HudShopsManager.Instance.CurrentShop = HudShopsManager.EShopType.HudMenuShop;
		return shop;
	}

	[Fact]
	public void Catalogue_HoldsEveryItem()
	{
		Assert.True(m_Store.IsStoreAvailable);
		foreach (Consumable.EType eType in Enum.GetValues(typeof(Consumable.EType)))
		{
			Assert.NotNull(m_Store.GetConsumable(eType));
		}
		foreach (Unlock.EType eType in Enum.GetValues(typeof(Unlock.EType)))
		{
			Assert.NotNull(m_Store.GetUnlock(eType));
		}
		foreach (Premium.EType eType in Enum.GetValues(typeof(Premium.EType)))
		{
			Assert.NotNull(m_Store.GetPremium(eType));
		}

		// The upgrades' levels match the shop's level caps.
		Assert.Equal(4, m_Store.GetUpgrade(Upgrade.EType.CutlassDamage).GetMaxLevel());
		Assert.Equal(2, m_Store.GetUpgrade(Upgrade.EType.DropZoneUpgrade).GetMaxLevel());
		Assert.Equal(1, m_Store.GetUpgrade(Upgrade.EType.GlideJump).GetMaxLevel());
		Assert.Equal(3, m_Store.GetUpgrade(Upgrade.EType.MagnetBoost).GetMaxLevel());
		Assert.Equal(5, m_Store.GetUpgrade(Upgrade.EType.Meditation).GetMaxLevel());
		Assert.Equal(1, m_Store.GetUpgrade(Upgrade.EType.SlideRoll).GetMaxLevel());
		Assert.Equal(3, m_Store.GetUpgrade(Upgrade.EType.SmallHealth).GetMaxLevel());
		Assert.Equal(0f, m_Store.GetUpgrade(Upgrade.EType.GlideJump).GetCreditPrice(2));

		Assert.Equal(750f, m_Store.GetConsumable(Consumable.EType.CreditMagnet).CreditPrice);
		Assert.Equal(ELevels.eChapter2Level1, m_Store.GetConsumableUnlockLevel(Consumable.EType.DropZone));
		GemsPack pack = m_Store.GetGemsPack(GemsPack.EType.GemsPack2);
		Assert.Equal("4.99", pack.Price);
		Assert.Equal("$", pack.CurrencySymbol);
		Assert.Equal(300, pack.Quantity);
	}

	[Fact]
	public void Purchases_AddToTheProfile_SaveAndReport_WithoutTakingThePriceAgain()
	{
		RalletecMobileAnalyticsManager.Initialize("1", "game", "device");
		RalletecMobileAnalyticsManager.SentEvents.Clear();
		m_Profile.CreditsAmount = 1000;
		m_Profile.JewelsAmount = 10;

		m_Store.OnConsumableBought(Consumable.EType.HealthGel, 500, "Coins");
		m_Store.OnUpgradeBought(Upgrade.EType.Meditation, 1000, "Coins");
		m_Store.OnUpgradeBought(Upgrade.EType.Meditation, 2500, "Coins");
		m_Store.OnUnlockBought(Unlock.EType.MarathonLvl2, 30, "Gems");
		m_Store.OnPremiumBought(Premium.EType.KitaiSkin, 100, "Gems");

		Assert.Equal(1000f, m_Profile.CreditsAmount);
		Assert.Equal(10f, m_Profile.JewelsAmount);
		Assert.Equal(3, m_Store.GetUpgrade(Upgrade.EType.Meditation).NextLevel);
		Assert.Equal(StorePurchase.PurchaseResult.Success, m_Store.ErrorType);
		Assert.Equal(5, RalletecMobileAnalyticsManager.SentEvents.Count);
		Assert.Equal(new string[] { "Store_Purchase", "Unlock_MarathonLvl2", "30", "Gems", null }, RalletecMobileAnalyticsManager.SentEvents[3]);

		SaveGameManager.Instance.Load();
		PlayerProfile saved = SaveGameManager.Instance.PlayerSlot;
		Assert.Equal(1, saved.GetConsumableAmount(Consumable.EType.HealthGel));
		Assert.Equal(2, saved.GetUpgradeLevel(Upgrade.EType.Meditation));
		Assert.Equal(1, saved.GetUnlockAmount(Unlock.EType.MarathonLvl2));
		Assert.Equal(1, saved.GetPremiumAmount(Premium.EType.KitaiSkin));
	}

	[Fact]
	public void ItemsOnDiscount_CountOnlyWhatCanStillBeBoughtAtTheDiscount()
	{
		foreach (EStoreElementType eType in Enum.GetValues(typeof(EStoreElementType)))
		{
			Assert.Equal(1, m_Store.GetItemsOnDiscount(eType));
		}

		m_Store.OnUpgradeBought(Upgrade.EType.MagnetBoost, 1500, "Coins");
		m_Store.OnUnlockBought(Unlock.EType.NaviBandLvl3, 10000, "Coins");
		m_Store.OnPremiumBought(Premium.EType.CreditBooster, 150, "Gems");

		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Upgrade));
		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Unlock));
		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Premium));
	}

	[Fact]
	public void ShopButton_BuysWhenTheBalanceCoversThePrice_ElseShowsTheCantBuyPopUp()
	{
		HudShop shop = MakeShop();
		UIShopElement element = Make<UIShopElement>("HealthGel", shop.Consumables_Panel.transform);
		element.m_ConsumableType = Consumable.EType.HealthGel;
		element.m_Quantity = Make<UILabel>("Quantity", element.transform);
		UIShopButton button = Make<UIShopButton>("Credits", element.transform);
		shop.Initialize();

		m_Profile.CreditsAmount = 400;
		button.SendMessage("OnClick");
		Assert.Equal(0, m_Profile.GetConsumableAmount(Consumable.EType.HealthGel));
		Assert.True(shop.m_PopUpPurchase.gameObject.activeSelf);
		Assert.Equal(SRC_PopUpPurchase.EType.OutOfCredits, shop.m_PopUpPurchase.MsgType);

		m_Profile.CreditsAmount = 600;
		button.SendMessage("OnClick");
		Assert.Equal(1, m_Profile.GetConsumableAmount(Consumable.EType.HealthGel));
		Assert.Equal(100f, m_Profile.CreditsAmount);
		Assert.Equal(SRC_PopUpPurchase.EType.BoughtSomething, shop.m_PopUpPurchase.MsgType);
	}

	[Fact]
	public void GemsPack_UnpaidShowsTheFailPopUpAndError_PaidAddsTheGems()
	{
		HudShop shop = MakeShop();
		UIShopElement element = Make<UIShopElement>("Pack", shop.GemsPack_Panel.transform);
		element.m_Type = EStoreElementType.GemsPack;
		element.m_GemsPackType = GemsPack.EType.GemsPack2;
		m_Profile.JewelsAmount = 5;

		m_Store.BuyingGemsPack(null, element);
		Assert.True(shop.IsWaitPopUpShown);
		Frames(3);
		Assert.False(shop.IsWaitPopUpShown);
		Assert.True(shop.popupFailed.activeSelf);
		Assert.Equal(StorePurchase.PurchaseResult.NotPaid, m_Store.ErrorType);
		Assert.Equal("NotPaid", shop.labelStoreError.text);
		Assert.Equal(5f, m_Profile.JewelsAmount);

		BillingService.SetPaidForTests(true);
		try
		{
			m_Store.BuyingGemsPack(null, element);
			Frames(3);
		}
		finally
		{
			BillingService.SetPaidForTests(false);
		}
		Assert.Equal(305f, m_Profile.JewelsAmount);
		Assert.Equal(StorePurchase.PurchaseResult.Success, m_Store.ErrorType);
	}
}
