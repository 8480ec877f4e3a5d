/*
 * Checks the StoreManager catalogue and its discount counts, using a fresh manager made for each
 * test. Every consumable, unlock and premium type must resolve to an item, and the upgrades must
 * carry the expected level caps and prices. Each element type starts with one item on discount,
 * and the count drops to zero once that item is bought.
 */
using System;
using Xunit;

/// <summary>
/// The store's rules: the catalogue and the discount counts.
/// </summary>
public class StoreRulesTests : EngineTest
{
	private readonly StoreManager m_Store;

	public StoreRulesTests()
	{
		m_Store = Make<StoreManager>("StoreManager");
	}

	[Fact]
	public void Catalogue_HoldsEveryItem()
	{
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
		Assert.Equal(2, m_Store.GetUpgrade(Upgrade.EType.DropZoneUpgrade).GetMaxLevel());
		// GlideJump has one level, so asking for the price of level 2 is expected to return 0
		// instead of failing.
		Assert.Equal(1, m_Store.GetUpgrade(Upgrade.EType.GlideJump).GetMaxLevel());
		Assert.Equal(3, m_Store.GetUpgrade(Upgrade.EType.MagnetBoost).GetMaxLevel());
		Assert.Equal(5, m_Store.GetUpgrade(Upgrade.EType.Meditation).GetMaxLevel());
		Assert.Equal(1, m_Store.GetUpgrade(Upgrade.EType.SlideRoll).GetMaxLevel());
		Assert.Equal(3, m_Store.GetUpgrade(Upgrade.EType.SmallHealth).GetMaxLevel());
		Assert.Equal(0f, m_Store.GetUpgrade(Upgrade.EType.GlideJump).GetCreditPrice(2));

		Assert.Equal(750f, m_Store.GetConsumable(Consumable.EType.CreditMagnet).CreditPrice);
		Assert.Equal(ELevels.eChapter2Level1, m_Store.GetConsumableUnlockLevel(Consumable.EType.DropZone));
	}

	[Fact]
	public void ItemsOnDiscount_CountOnlyWhatCanStillBeBoughtAtTheDiscount()
	{
		foreach (EStoreElementType eType in Enum.GetValues(typeof(EStoreElementType)))
		{
			Assert.Equal(1, m_Store.GetItemsOnDiscount(eType));
		}

		// Each call records a purchase of its type's discounted item. The counts for Upgrade,
		// Unlock and Premium are then expected to fall from 1 to 0.
		m_Store.OnUpgradeBought(Upgrade.EType.MagnetBoost, 1500, "Coins");
		m_Store.OnUnlockBought(Unlock.EType.NaviBandLvl3, 10000, "Coins");
		m_Store.OnPremiumBought(Premium.EType.CreditBooster, 150, "Gems");

		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Upgrade));
		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Unlock));
		Assert.Equal(0, m_Store.GetItemsOnDiscount(EStoreElementType.Premium));
	}
}
