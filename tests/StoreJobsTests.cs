/*
 * Drives the store on the menu scene built by the host, by tapping objects named under UI Root and
 * stepping frames, then reads labels, colliders and the Profile. The constructor starts the host
 * and seeds a returning profile with chapter 1 level 3 unlocked, 20000 credits and 200 gems. Every
 * price check below subtracts from those amounts. OpenStore saves this profile, loads splash and
 * then menu, and taps the store button, returning the log of that tap only. Purchases are checked
 * again after SaveGameManager.Load, so they must reach the save as well as the live fields.
 */
using System.IO;
using System.Linq;
using com.sellaria;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's jobs on the menu scene as the host builds it, driven by taps and frames.
/// </summary>
public class StoreJobsTests : EngineTest
{
	public StoreJobsTests()
	{
		HostApp.Start(m_strPrefsPath, false);
		Profile.Name = "Ada";
		Profile.IsUserNotFirstTime = true;
		Profile.LastLevelUnlocked = ELevels.eChapter1Level3;
		Profile.CreditsAmount = 20000;
		Profile.JewelsAmount = 200;
	}

	private static GameObject Go(string strPath)
	{
		return HostApp.Find("UI Root/" + strPath);
	}

	private static bool Active(string strPath)
	{
		return Go(strPath).activeInHierarchy;
	}

	/// <summary>
	/// A button counts as enabled when its BoxCollider is enabled, not when it is active. A price
	/// that is shown but can't be bought therefore reads false.
	/// </summary>
	private static bool Enabled(string strPath)
	{
		return Go(strPath).GetComponent<BoxCollider>().enabled;
	}

	private static string Text(string strPath)
	{
		return Go(strPath).GetComponent<UILabel>().text;
	}

	private static SRC_PopUpPurchase PopUp
	{
		get { return Go("Store/PopUp Purchase").GetComponent<SRC_PopUpPurchase>(); }
	}

	private static void Menu()
	{
		// The profile is saved before the scenes load. One frame then passes so the menu's objects
		// have started before any tap.
		SaveGameManager.Instance.Save();
		HostApp.Load("splash");
		HostApp.Load("menu");
		Frames(1);
	}

	private static string OpenStore()
	{
		Menu();
		// Only the store-button tap is captured, and the opening test searches that log for the
		// interstitial and content-request lines.
		return CaptureLog(() => Tap("UI Root/Main Menu/Store Button"));
	}

	[Fact]
	public void Opening_ShowsTheMenuShop_OrTheServerDownPopUpWhenUnavailable()
	{
		string strLog = OpenStore();
		Assert.True(Active("Store") && !Active("Main Menu"));
		Assert.Contains("ChartBoost interstitial shown at store", strLog);
		Assert.Contains("PlayHaven content request store", strLog);
		Assert.Contains(RalletecMobileAnalyticsManager.SentEvents, e => e[0] == "Main_Menu" && e[1] == "Supplies");
		Assert.Equal(HudShopsManager.EShopType.HudMenuShop, HudShopsManager.Instance.CurrentShop);
		Assert.True(Active("Store/Consumables") && !Active("Store/Upgrades"));

		Tap("UI Root/Store/Back");
		// A StoreManager made while ResourcesRoot points at a folder that doesn't exist is
		// expected to be unavailable. The root is restored straight away. The next store tap must
		// then show the server-down popup and keep the store hidden.
		string strRoot = Engine.ResourcesRoot;
		Engine.ResourcesRoot = Path.Combine(Path.GetTempPath(), "no-resources");
		Make<StoreManager>("Unavailable");
		Engine.ResourcesRoot = strRoot;
		Tap("UI Root/Main Menu/Store Button");
		Assert.False(Active("Store"));
		Assert.True(Active("PopUp ServerDown"));
	}

	[Fact]
	public void InitializeAndRefresh_ShowAmountsPricesLocksCapsBadgesAndPanels()
	{
		Profile.SetConsumableAmount(Consumable.EType.HealthGel, 99);
		Profile.SetUpgradeLevel(Upgrade.EType.CutlassDamage, 2);
		Profile.SetUnlockAmount(Unlock.EType.NaviBandLvl1, 1);
		// The discounted unlock is owned: the Premiums badge counts the premium on discount.
		Profile.SetUnlockAmount(Unlock.EType.NaviBandLvl3, 1);
		OpenStore();

		Assert.Equal("20000", Text("Store/Balance/Credits"));
		Assert.Equal("200", Text("Store/Balance/Gems"));
		Assert.Equal("1", Text("Store/Tabs/Consumables/Discounts/Label"));
		Assert.Equal("1", Text("Store/Tabs/Premiums/Discounts/Label"));
		// At 99 health gels, both buy buttons lose their colliders and the credit price reads " -
		// ".
		Assert.Equal("99", Text("Store/Consumables/HealthGel/Quantity"));
		Assert.False(Enabled("Store/Consumables/HealthGel/Credits") || Enabled("Store/Consumables/HealthGel/Gems"));
		Assert.Equal(" - ", Text("Store/Consumables/HealthGel/Credits/Price"));
		// Second chance can only be bought with gems: its credit button is off and its gem button
		// works.
		Assert.False(Enabled("Store/Consumables/SecondChance/Credits"));
		Assert.True(Enabled("Store/Consumables/SecondChance/Gems"));
		Assert.Equal("-20%", Text("Store/Consumables/FenixShield/Background/Discount/Label"));
		// At this unlock level, FenixWings is expected to show only its Locked twin, and that
		// twin's buy button is off.
		Assert.False(Active("Store/Consumables/FenixWings") || !Active("Store/Consumables/FenixWings Locked"));
		Assert.False(Enabled("Store/Consumables/FenixWings Locked/Credits"));

		// The tab's own SRC_StoreTabs shows its panel, without the SRC_ShowAndHide that HudShop.SwitchToPanel uses.
		Object.DestroyImmediate(Go("Store/Tabs/Upgrades").GetComponent<SRC_ShowAndHide>());
		Tap("UI Root/Store/Tabs/Upgrades");
		Assert.True(Active("Store/Upgrades") && !Active("Store/Consumables"));
		// Cutlass damage at level 2 of 4 turns on the Level2 marker and leaves Level3 off.
		Assert.Equal("2/4", Text("Store/Upgrades/CutlassDamage/Quantity"));
		Assert.True(Active("Store/Upgrades/CutlassDamage/Level2") && !Active("Store/Upgrades/CutlassDamage/Level3"));
		Assert.Equal("10000", Text("Store/Upgrades/CutlassDamage/Credits/Price"));
		Assert.True(Active("Store/Upgrades/MagnetBoost") && Active("Store/Upgrades/DropZoneUpgrade Locked"));

		Tap("UI Root/Store/Tabs/Premiums");
		// NaviBandLvl1 is owned, so its credit button is off while NaviBandLvl2 can still be
		// bought. KitaiSkin is sold for gems only.
		Assert.False(Enabled("Store/Premiums/NaviBandLvl1/Credits"));
		Assert.True(Enabled("Store/Premiums/NaviBandLvl2/Credits"));
		Assert.False(Enabled("Store/Premiums/KitaiSkin/Credits"));
		Assert.True(Enabled("Store/Premiums/KitaiSkin/Gems"));

		Tap("UI Root/Store/Tabs/GemsPacks");
		Assert.Equal("$4.99", Text("Store/GemsPacks/GemsPack2/Buy/Price"));
		Assert.Equal("300", Text("Store/GemsPacks/GemsPack2/Quantity"));
	}

	/// <summary>
	/// Each row gives the panel, the item, the currency button tapped, the expected credit and gem
	/// cost, and the analytics event. For the Meditation row, 8 gems are paid, so after reloading
	/// the credits stay at 20000 and the gems read 192.
	/// </summary>
	[Theory]
	[InlineData("Consumables", "HealthGel", "Credits", 500f, 0f, "Consumable_HealthGel")]
	[InlineData("Upgrades", "Meditation", "Gems", 0f, 8f, "Upgrade_Meditation_1")]
	[InlineData("Premiums", "NaviBandLvl2", "Credits", 7500f, 0f, "Unlock_NaviBandLvl2")]
	[InlineData("Premiums", "KitaiSkin", "Gems", 0f, 100f, "Premium_KitaiSkin")]
	public void Buying_TakesThePrice_GivesTheItem_AndReports(string strPanel, string strItem, string strCurrency, float fCredits, float fGems, string strEvent)
	{
		OpenStore();
		Tap("UI Root/Store/Tabs/" + strPanel);
		// The nickname label is blanked first. The last check can then tell whether the purchase
		// refreshed the main menu, which refills the label with the profile name.
		SRC_MainMenu.Instance.nickNameLabel.text = "";
		Tap("UI Root/Store/" + strPanel + "/" + strItem + "/" + strCurrency);

		SaveGameManager.Instance.Load();
		Assert.Equal(20000f - fCredits, Profile.CreditsAmount);
		Assert.Equal(200f - fGems, Profile.JewelsAmount);
		Assert.Equal((20000f - fCredits).ToString(), Text("Store/Balance/Credits"));
		Assert.Contains(RalletecMobileAnalyticsManager.SentEvents, e => e[0] == "Store_Purchase" && e[1] == strEvent);
		// A successful purchase shows the purchase popup without its Cancel button.
		Assert.True(PopUp.gameObject.activeSelf && !Active("Store/PopUp Purchase/Cancel"));
		Assert.Equal(SRC_PopUpPurchase.EType.BoughtSomething, PopUp.MsgType);
		// The quantity reads "1", or "1/N" for upgrades, so only the part before the slash is
		// compared.
		Assert.Equal("1", Text("Store/" + strPanel + "/" + strItem + "/Quantity").Split('/')[0]);
		// Only a premium refreshes the main menu's ranger.
		Assert.Equal(strPanel == "Premiums" && strItem == "KitaiSkin" ? "Ada" : "", SRC_MainMenu.Instance.nickNameLabel.text);
	}

	[Fact]
	public void NotEnough_ShowsTheCantBuyPopUp_AndItsOkGoesToTheGemPacksWhenGemsWereShort()
	{
		// 100 credits and 1 gem are too little for health gel in either currency, so both taps
		// fail.
		Profile.CreditsAmount = 100;
		Profile.JewelsAmount = 1;
		OpenStore();

		Tap("UI Root/Store/Consumables/HealthGel/Credits");
		// When credits are short, the popup offers only OK. OK closes the popup and leaves the
		// consumables panel showing.
		Assert.Equal(SRC_PopUpPurchase.EType.OutOfCredits, PopUp.MsgType);
		Assert.False(Active("Store/PopUp Purchase/Cancel"));
		Tap("UI Root/Store/PopUp Purchase/OK");
		Assert.False(Active("Store/PopUp Purchase"));
		Assert.True(Active("Store/Consumables"));

		Tap("UI Root/Store/Consumables/HealthGel/Gems");
		// When gems are short, the popup also shows Cancel, and OK switches to the gem packs
		// panel.
		Assert.Equal(SRC_PopUpPurchase.EType.OutOfGems, PopUp.MsgType);
		Assert.True(Active("Store/PopUp Purchase/Cancel"));
		Tap("UI Root/Store/PopUp Purchase/OK");
		Assert.True(Active("Store/GemsPacks") && !Active("Store/Consumables"));
		// Neither failed attempt gives the item.
		Assert.Equal(0, Profile.GetConsumableAmount(Consumable.EType.HealthGel));
	}

	[Fact]
	public void GemsPack_UnpaidShowsTheFailPopUpWithItsTitle_EvenAfterTheAlreadyBoughtPopUpHidIt_PaidAddsTheGems()
	{
		OpenStore();
		// The already-bought message reuses the server-down popup with its title hidden. The later
		// failure must turn that title back on.
		HudShop.Instance.ShowAlreadyBoughtPopUp();
		Assert.False(Go("PopUp ServerDown/Title").activeSelf);
		Assert.Equal(Localization.Localize("StorePack_Already_Bought"), Text("PopUp ServerDown/Description"));
		Tap("UI Root/PopUp ServerDown/OK");
		Assert.False(Active("PopUp ServerDown"));

		Tap("UI Root/Store/Tabs/GemsPacks");
		// OnClick is sent directly instead of tapped. The waiting popup shows at once and is gone
		// after three frames, by which time the unpaid result has arrived.
		Go("Store/GemsPacks/GemsPack2/Buy").SendMessage("OnClick");
		Assert.True(Active("PopUp Waiting"));
		Frames(3);
		Assert.False(Active("PopUp Waiting"));
		Assert.True(Active("PopUp ServerDown/Title"));
		Assert.Equal(Localization.Localize("PopUp_Title_ServerDown"), Text("PopUp ServerDown/Description"));
		// The error label shows the name of the purchase result, and the gems stay at 200.
		Assert.Equal("NotPaid", Text("Store/Error"));
		Assert.Equal(200f, Profile.JewelsAmount);

		// SRC_MainMenu has its own pair of popup methods, which are expected to toggle the same
		// title in the same way.
		SRC_MainMenu.Instance.ShowAlreadyBoughtPopUp();
		Assert.False(Go("PopUp ServerDown/Title").activeSelf);
		SRC_MainMenu.Instance.ShowBuyFailPopUp(StorePurchase.PurchaseResult.NotPaid);
		Assert.True(Go("PopUp ServerDown/Title").activeSelf);

		// With billing set to pay, the same pack adds its 300 gems, so 200 + 300 = 500.
		BillingService.SetPaidForTests(true);
		Go("Store/GemsPacks/GemsPack2/Buy").SendMessage("OnClick");
		Frames(3);
		Assert.Equal(500f, Profile.JewelsAmount);
	}

	[Fact]
	public void TappingAnItem_FlipsItsCardWithInputOff_CentresIt_AndOpensItsPopUpFittedToTheText()
	{
		OpenStore();
		string strItem = "Store/Consumables/FenixShield";
		Assert.True(Active(strItem + "/Card/Item/Front") && !Active(strItem + "/Card/Item/Back"));
		// The tap turns input off for the flip and fills the item popup from the item's localised
		// title and description.
		Tap("UI Root/" + strItem);
		Assert.True(InputManager.Instance.IsInputDisabled);
		Assert.Equal(Localization.Localize("StoreItem_Cons_FenixShield_Title"), Text("Store/PopUp Item/Title"));
		Assert.Equal(Localization.Localize("StoreItem_Cons_FenixShield_Description"), Text("Store/PopUp Item/Description"));
		// The background's y scale is fitted to the text. The expected value is 24 + 40 = 64.
		Assert.Equal(24f + 40f, Go("Store/PopUp Item/Background").transform.localScale.y);
		// After half a second the card shows its back and its discount face. After another half
		// second input is on again and the card sits near the world origin.
		Wait(0.5f);
		Assert.True(Active(strItem + "/Card/Item/Back") && !Active(strItem + "/Card/Item/Front"));
		Assert.True(Active(strItem + "/Card/OnDiscount") && !Active(strItem + "/Card/NoDiscount"));
		Wait(0.5f);
		Assert.False(InputManager.Instance.IsInputDisabled);
		Assert.True(Go(strItem).transform.position.magnitude < 1f);
		// HudShop finds the flipped card on the element: its discount shows on the card, not on the badge.
		HudShop.Instance.Refresh();
		Assert.False(Active(strItem + "/Background/Discount"));

		Tap("UI Root/Store/PopUp Item/Close");
		Assert.False(Active("Store/PopUp Item"));
		// Reopening the tab turns the card back to its front and its no-discount face.
		Tap("UI Root/Store/Tabs/Consumables");
		Assert.True(Active(strItem + "/Card/Item/Front") && !Active(strItem + "/Card/Item/Back"));
		Assert.True(Active(strItem + "/Card/NoDiscount") && !Active(strItem + "/Card/OnDiscount"));
	}

	/// <summary>
	/// Each row gives the tutorial stage stored under FTUEStore, the one item that stage allows, an
	/// item it locks, and the number used in its text keys.
	/// </summary>
	[Theory]
	[InlineData(EFTUEStoreType.eFTUEStore1, "Consumables/CreditMagnet", "Consumables/HealthGel", "01")]
	[InlineData(EFTUEStoreType.eFTUEStore2, "Upgrades/MagnetBoost", "Upgrades/Meditation", "02")]
	public void StoreTutorial_OnlyItsItemBuyable_TheFirstPurchaseCompletesIt(EFTUEStoreType eStage, string strItem, string strOther, string strNumber)
	{
		PlayerPrefs.SetInt("FTUEStore", (int)eStage);
		OpenStore();
		// The welcome message appears after a short delay, which is why the test waits 0.6 s
		// before reading it.
		Wait(0.6f);
		Assert.Equal(Localization.Localize("Tutorial_Store_" + strNumber + "_Welcome"), PopUp.m_Text.text);
		Tap("UI Root/Store/PopUp Purchase/OK");
		// While the tutorial runs, the Upgrades tab and Back have no colliders. The other item
		// shows as Locked, and the allowed item can't be bought with gems.
		Assert.False(Enabled("Store/Tabs/Upgrades") || Enabled("Store/Back"));
		Assert.True(Active("Store/" + strOther + " Locked") && !Active("Store/" + strOther));
		Assert.False(Enabled("Store/" + strItem + "/Gems"));

		Tap("UI Root/Store/" + strItem + "/Credits");
		Assert.Equal(Localization.Localize("Tutorial_Store_" + strNumber + "_Bought"), PopUp.m_Text.text);
		// The first credit purchase stores 99 under FTUEStore and re-enables the tab and Back. The
		// reloaded profile then marks that stage as done.
		Assert.Equal(99, PlayerPrefs.GetInt("FTUEStore"));
		Assert.True(Enabled("Store/Tabs/Upgrades") && Enabled("Store/Back"));
		Tap("UI Root/Store/PopUp Purchase/OK");
		Tap("UI Root/Store/Tabs/" + strOther.Split('/')[0]);
		Assert.True(Enabled("Store/" + strOther + "/Credits"));
		SaveGameManager.Instance.Load();
		Assert.True(eStage == EFTUEStoreType.eFTUEStore1 ? Profile.IsFTUEStore1Done : Profile.IsFTUEStore2Done);
	}

	[Fact]
	public void ShopsManager_RoutesToTheMenuShop_OrNothing()
	{
		// With no store open, UpdateBalance is expected to leave CurrentShop at None, and no wait
		// popup counts as shown.
		HudShopsManager.Instance.CurrentShop = HudShopsManager.EShopType.HudMenuShop;
		HudShopsManager.Instance.UpdateBalance();
		Assert.False(HudShopsManager.Instance.IsWaitPopUpShown());
		Assert.Equal(HudShopsManager.EShopType.None, HudShopsManager.Instance.CurrentShop);

		OpenStore();
		Profile.CreditsAmount = 7;
		// With the store open, UpdateBalance pushes the changed credits to the balance label.
		HudShopsManager.Instance.UpdateBalance();
		Assert.Equal("7", Text("Store/Balance/Credits"));
		HudShopsManager.Instance.ShowWaitPopup();
		Assert.True(HudShopsManager.Instance.IsWaitPopUpShown() && Active("PopUp Waiting"));
		HudShopsManager.Instance.HideWaitPopup();
		Assert.False(Active("PopUp Waiting"));
	}
}
