/*
 * Builds the store catalogue once, in Awake, then serves catalogue items by type and records
 * purchases in the saved profile. Credit and jewel purchases are applied directly by the
 * On...Bought methods. Gem packs go through the billing service asynchronously, behind a wait
 * popup. Every successful purchase ends in OnBought; failed gem purchases leave their result in
 * ErrorType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Holds the store catalogue read from Resources/StoreCatalogue and applies purchases to the profile.
/// The callers take the price from the balance before calling the On...Bought methods.
/// </summary>
public class StoreManager : MonoSingleton<StoreManager>
{
	private Dictionary<Consumable.EType, Consumable> m_Consumables = new Dictionary<Consumable.EType, Consumable>();
	private Dictionary<Consumable.EType, ELevels> m_ConsumableUnlockLevels = new Dictionary<Consumable.EType, ELevels>();
	private Dictionary<Upgrade.EType, Upgrade> m_Upgrades = new Dictionary<Upgrade.EType, Upgrade>();
	private Dictionary<Unlock.EType, Unlock> m_Unlocks = new Dictionary<Unlock.EType, Unlock>();
	private Dictionary<Premium.EType, Premium> m_Premiums = new Dictionary<Premium.EType, Premium>();
	private Dictionary<GemsPack.EType, GemsPack> m_GemsPacks = new Dictionary<GemsPack.EType, GemsPack>();

	/// <summary>
	/// Set only after the whole catalogue has been read.
	/// </summary>
	private bool m_bStoreAvailable = false;
	/// <summary>
	/// The last purchase result: OnBought resets it to Success and OnGemsPackFailed sets the
	/// failure.
	/// </summary>
	private StorePurchase.PurchaseResult m_eErrorType = StorePurchase.PurchaseResult.Success;

	public bool IsStoreAvailable
	{
		get { return m_bStoreAvailable; }
	}

	public StorePurchase.PurchaseResult ErrorType
	{
		get { return m_eErrorType; }
	}

	protected override void Awake()
	{
		base.Awake();
		// The manager and its catalogue persist across scene loads, so the catalogue is read only
		// once.
		DontDestroyOnLoad(gameObject);
		LoadCatalogue();
	}

	/// <summary>
	/// One item a line, fields separated by ';'; lines starting with '#' are comments. Upgrade lines
	/// give the levels of their upgrade in order from level 1.
	/// </summary>
	private void LoadCatalogue()
	{
		TextAsset catalogue = Resources.Load("StoreCatalogue", typeof(TextAsset)) as TextAsset;
		if (catalogue == null)
		{
			Debug.LogError("StoreManager - StoreCatalogue not found, the store stays unavailable!");
			return;
		}

		// Trim also removes a trailing carriage return, so catalogues with Windows line endings
		// parse the same way.
		foreach (string strLine in catalogue.text.Split('\n'))
		{
			string strItem = strLine.Trim();
			if (strItem.Length == 0 || strItem.StartsWith("#"))
			{
				continue;
			}

			// Fields are positional and are not trimmed one by one. An unknown enum name, a bad
			// number or a short line throws out of this method and leaves IsStoreAvailable false.
			string[] fields = strItem.Split(';');
			switch (fields[0])
			{
				case "Consumable":
					{
						Consumable.EType eType = Parse<Consumable.EType>(fields[1]);
						// Fields 2 to 5 go to the Consumable constructor in order; the last field
						// names the level that opens the consumable.
						Consumable consumable = new Consumable(ToFloat(fields[2]), ToFloat(fields[3]), eType, int.Parse(fields[4]), ToFloat(fields[5]));
						// Only the exact string "1" marks a discount; "0", "true" or an empty
						// field do not.
						consumable.OnDiscount = (fields[6] == "1");
						consumable.DiscountText = fields[7];
						m_Consumables[eType] = consumable;
						m_ConsumableUnlockLevels[eType] = Parse<ELevels>(fields[8]);
					}
					break;
				case "Upgrade":
					{
						Upgrade.EType eType = Parse<Upgrade.EType>(fields[1]);
						// Several lines may name the same upgrade: the first creates it and each
						// line appends the next level. So three MagnetBoost lines give levels 1, 2
						// and 3 in line order.
						if (!m_Upgrades.ContainsKey(eType))
						{
							m_Upgrades[eType] = new Upgrade(eType);
						}
						m_Upgrades[eType].AddLevel(ToFloat(fields[2]), ToFloat(fields[3]), fields[4] == "1", fields[5]);
					}
					break;
				case "Unlock":
					{
						Unlock.EType eType = Parse<Unlock.EType>(fields[1]);
						Unlock unlock = new Unlock(ToFloat(fields[2]), ToFloat(fields[3]), eType);
						unlock.OnDiscount = (fields[4] == "1");
						unlock.DiscountText = fields[5];
						// A repeated line for the same type replaces the earlier item, unlike
						// upgrade lines.
						m_Unlocks[eType] = unlock;
					}
					break;
				case "Premium":
					{
						Premium.EType eType = Parse<Premium.EType>(fields[1]);
						Premium premium = new Premium(ToFloat(fields[2]), ToFloat(fields[3]), eType);
						premium.OnDiscount = (fields[4] == "1");
						premium.DiscountText = fields[5];
						m_Premiums[eType] = premium;
					}
					break;
				case "GemsPack":
					{
						GemsPack.EType eType = Parse<GemsPack.EType>(fields[1]);
						GemsPack pack = new GemsPack(eType, fields[2], int.Parse(fields[3]));
						pack.OnDiscount = (fields[4] == "1");
						pack.DiscountText = fields[5];
						// Price and currency come from the billing product with the same id.
						// Without such a product, Price stays empty and BuyingGemsPack reports the
						// pack as ProductUnavailable.
						BillingProduct product = BillingService.Products.Find(p => p.Id == pack.ProductId);
						if (product != null)
						{
							pack.Price = product.Price;
							pack.CurrencySymbol = product.CurrencySymbol;
						}
						m_GemsPacks[eType] = pack;
					}
					break;
				default:
					// Unknown kinds are logged and skipped, and the rest of the catalogue still
					// loads.
					Debug.LogWarning("StoreManager - unknown catalogue line: " + strItem);
					break;
			}
		}

		m_bStoreAvailable = true;
	}

	public Consumable GetConsumable(Consumable.EType eType)
	{
		// Returns null for a type missing from the catalogue; the getters below do the same.
		return m_Consumables.GetValueOrDefault(eType);
	}

	/// <summary>
	/// The level that must be unlocked before the consumable can be bought; eNoLevel when it never
	/// locks.
	/// </summary>
	public ELevels GetConsumableUnlockLevel(Consumable.EType eType)
	{
		return m_ConsumableUnlockLevels.GetValueOrDefault(eType);
	}

	/// <summary>
	/// The upgrade at the profile's level, so its NextLevel is the one the player would buy.
	/// </summary>
	public Upgrade GetUpgrade(Upgrade.EType eType)
	{
		Upgrade upgrade = m_Upgrades.GetValueOrDefault(eType);
		if (upgrade != null)
		{
			// Every caller gets the same Upgrade object, so its level is whatever the profile held
			// at the latest call. A saved level of 2 gives NextLevel 3.
			upgrade.SetLevelFromInt(SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(eType));
		}
		return upgrade;
	}

	public Unlock GetUnlock(Unlock.EType eType)
	{
		return m_Unlocks.GetValueOrDefault(eType);
	}

	public Premium GetPremium(Premium.EType eType)
	{
		return m_Premiums.GetValueOrDefault(eType);
	}

	public GemsPack GetGemsPack(GemsPack.EType eType)
	{
		return m_GemsPacks.GetValueOrDefault(eType);
	}

	/// <summary>
	/// Counts the discounts the player can still take: an upgrade by its next level, an unlock or
	/// premium only while not owned.
	/// </summary>
	public int GetItemsOnDiscount(EStoreElementType eType)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;

		switch (eType)
		{
			case EStoreElementType.Consumable:
				return m_Consumables.Values.Count(consumable => consumable.OnDiscount);
			case EStoreElementType.Upgrade:
				// Checks the level the player would buy next. At level 2 of 3 it checks level 3.
				// At level 3 it checks level 4, which GetOnDiscount treats as false, so a maxed
				// upgrade is not counted.
				return m_Upgrades.Values.Count(upgrade => upgrade.GetOnDiscount(profile.GetUpgradeLevel(upgrade.Type) + 1));
			case EStoreElementType.Unlock:
				// An amount below 1 means the item has not been bought yet.
				return m_Unlocks.Values.Count(unlock => unlock.OnDiscount && profile.GetUnlockAmount(unlock.Type) < 1);
			case EStoreElementType.Premium:
				return m_Premiums.Values.Count(premium => premium.OnDiscount && profile.GetPremiumAmount(premium.Type) < 1);
			case EStoreElementType.GemsPack:
				return m_GemsPacks.Values.Count(pack => pack.OnDiscount);
		}
		return 0;
	}

	public void OnConsumableBought(Consumable.EType eType, int iPrice, string strCurrency)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		// Adds the catalogue's Amount for one purchase to the stored count.
		profile.SetConsumableAmount(eType, profile.GetConsumableAmount(eType) + GetConsumable(eType).Amount);
		OnBought("Consumable_" + eType, iPrice.ToString(), strCurrency);
	}

	public void OnUpgradeBought(Upgrade.EType eType, int iPrice, string strCurrency)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		int iLevel = profile.GetUpgradeLevel(eType) + 1;
		profile.SetUpgradeLevel(eType, iLevel);
		// The event names the level just bought, so going from 2 to 3 on MagnetBoost sends
		// Upgrade_MagnetBoost_3.
		OnBought("Upgrade_" + eType + "_" + iLevel, iPrice.ToString(), strCurrency);
	}

	public void OnUnlockBought(Unlock.EType eType, int iPrice, string strCurrency)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.SetUnlockAmount(eType, profile.GetUnlockAmount(eType) + 1);
		OnBought("Unlock_" + eType, iPrice.ToString(), strCurrency);
	}

	public void OnPremiumBought(Premium.EType eType, int iPrice, string strCurrency)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.SetPremiumAmount(eType, profile.GetPremiumAmount(eType) + 1);
		OnBought("Premium_" + eType, iPrice.ToString(), strCurrency);
	}

	/// <summary>
	/// Gem packs are paid with money: the wait popup shows until the billing service answers, then
	/// the gems are added, or the fail popup and the error show.
	/// </summary>
	public void BuyingGemsPack(UIShopButton button, UIShopElement element)
	{
		// While a purchase is waiting on the billing service, a second one is ignored.
		if (HudShopsManager.Instance.IsWaitPopUpShown())
		{
			return;
		}

		GemsPack pack = GetGemsPack(element.m_GemsPackType);
		// No catalogue entry, or no price from billing, means the pack cannot be sold.
		if (pack == null || string.IsNullOrEmpty(pack.Price))
		{
			OnGemsPackFailed(StorePurchase.PurchaseResult.ProductUnavailable);
			return;
		}

		HudShopsManager.Instance.ShowWaitPopup();
		// The callback runs later; it captures pack and hides the popup first, whatever the
		// outcome.
		BillingService.Purchase(pack.ProductId, delegate(bool bPaid, string strProductId)
		{
			HudShopsManager.Instance.HideWaitPopup();
			if (bPaid)
			{
				// Gems are added only after payment, then saved through OnBought before the
				// balance is redrawn.
				SaveGameManager.Instance.PlayerSlot.JewelsAmount += pack.Quantity;
				OnBought("GemsPack_" + pack.Type, pack.Price, pack.CurrencySymbol);
				HudShopsManager.Instance.UpdateBalance();
			}
			else
			{
				OnGemsPackFailed(StorePurchase.PurchaseResult.NotPaid);
			}
		});
	}

	private void OnGemsPackFailed(StorePurchase.PurchaseResult eResult)
	{
		// Kept so that ErrorType reports why the last gem purchase failed.
		m_eErrorType = eResult;
		HudShopsManager.Instance.ShowBuyFailPopUp(eResult);
		// The shop screen may not exist, so showing its error is skipped when it is absent.
		if (HudShop.Instance != null)
		{
			HudShop.Instance.DisplayStoreError();
		}
	}

	private void OnBought(string strItem, string strPrice, string strCurrency)
	{
		m_eErrorType = StorePurchase.PurchaseResult.Success;
		// Each purchase is saved and flushed at once rather than waiting for a later save.
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();

		// The analytics event is sent only when the analytics manager instance exists.
		if (RalletecMobileAnalyticsManager.getInstance())
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Purchase", strItem, strPrice, strCurrency, null);
	}

	private static T Parse<T>(string strValue)
	{
		// Enum.Parse is case-sensitive here and throws ArgumentException for a name the enum
		// lacks.
		return (T)Enum.Parse(typeof(T), strValue);
	}

	private static float ToFloat(string strValue)
	{
		// The invariant culture keeps '.' as the decimal separator, so "1.5" parses as 1.5 on any
		// device locale.
		return float.Parse(strValue, CultureInfo.InvariantCulture);
	}
}
