/*
 * Runs the shop screen. Initialize gathers every UIShopElement under this object once, splitting
 * them into a normal list and a locked-GUI list. It then either opens the consumables panel and
 * refreshes, or starts a shop tutorial stage read from PlayerPrefs. A buy button calls
 * OnBuyButtonClick, which takes credits or jewels from the player profile, reports the purchase to
 * StoreManager, refreshes the elements and shows the purchase popup; gem packs are passed to
 * StoreManager. UpdateElements sends each element through a per-type refresh that sets quantity,
 * prices, visibility and the enabled buy buttons. The tutorial stage in m_eFTUEStore is read by
 * the refreshes, the popups and StartFTUE, and CompleteFTUE clears and saves it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shop screen controller. Keeps two element lists: ordinary elements, and elements flagged with
/// m_LockedGUI. Each refresh shows one list or the other for an item depending on its lock state.
/// </summary>
public class HudShop : MonoSingleton<HudShop>
{
	/// <summary>
	/// Written by UpdateBalance from the profile's CreditsAmount. It may be left unassigned,
	/// because every write is null-checked.
	/// </summary>
	public UILabel Credits_Amount_Label;
	public UILabel Jewels_Amount_Label;
	/// <summary>
	/// The four panels must be assigned. Initialize switches them on and off without null checks,
	/// and only this one is left active after setup.
	/// </summary>
	public UIDraggablePanel Consumables_Panel;
	public UIDraggablePanel Upgrades_Panel;
	public UIDraggablePanel Premiums_Panel;
    public UIDraggablePanel GemsPack_Panel;
    public UILocalize DropZoneUpgrade_Title;
	public UILocalize DropZoneUpgrade_DescriptionTitle;
    /// <summary>
    /// Shown and hidden only through ShowWaitPopup and HideWaitPopup. Neither checks it for null,
    /// so it must be assigned before either is called.
    /// </summary>
    public GameObject popupWaiting;
    /// <summary>
    /// A single popup object shared by ShowBuyFailPopUp and ShowAlreadyBoughtPopUp. They differ
    /// only in the description key and in whether the child named Title is visible.
    /// </summary>
    public GameObject popupFailed;
    /// <summary>
    /// Cleared at the start of every UpdateElements and filled by DisplayStoreError from
    /// StoreManager's last error type.
    /// </summary>
    public UILabel labelStoreError;
    /// <summary>
    /// Discount badges, one per category. UpdateDiscountCountLabel shows each one only when
    /// StoreManager reports at least one discounted item of that type and a child UILabel exists to
    /// hold the count.
    /// </summary>
    public GameObject m_ConsumableDiscountsAmount;
    public GameObject m_UpgradesDiscountsAmount;
    public GameObject m_PremiumDiscountsAmount;
    public GameObject m_GemsPackDiscountsAmount;
    /// <summary>
    /// Only its BoxCollider is used: the tutorial turns it off so the player cannot leave the shop
    /// mid-tutorial, and CompleteFTUE turns it back on.
    /// </summary>
    public GameObject m_BackButton;
	
	/// <summary>
	/// Elements whose m_LockedGUI flag is false. Each is refreshed with bLocked false, so it is
	/// visible when its item is unlocked and hidden when it is locked.
	/// </summary>
	private List<UIShopElement> m_Elements;
	/// <summary>
	/// Elements with m_LockedGUI set. They are refreshed with bLocked true and show the reverse of
	/// the normal copies, so each item shows exactly one of its two copies.
	/// </summary>
	private List<UIShopElement> m_LockedElements;
    private bool m_bShowWaitPopUp = false;

    /// <summary>
    /// Guards the one-time panel setup in Initialize. Start resets it, so if Initialize ran before
    /// Start, the next Initialize repeats the panel activation. The element lists are not rebuilt,
    /// because they are already non-null.
    /// </summary>
    private bool m_bInitialized = false;

    /// <summary>
    /// One popup reused for purchase confirmations, not-enough-currency messages and tutorial
    /// welcome texts. Every use checks it for null first, so the shop still works without it.
    /// </summary>
    public SRC_PopUpPurchase m_PopUpPurchase;
    /// <summary>
    /// Current shop tutorial stage. Initialize loads it from the "FTUEStore" PlayerPrefs key, and
    /// CompleteFTUE sets it back to eNoFTUE. UpdateElements, ShowItemBoughtPopUp and
    /// ShowWelcomeFTUEMessage branch on it.
    /// </summary>
    private EFTUEStoreType m_eFTUEStore;

    /// <summary>
    /// Read-only view of the flag kept by ShowWaitPopup and HideWaitPopup. It does not look at
    /// popupWaiting's actual active state.
    /// </summary>
    public bool IsWaitPopUpShown
    {
        get { return m_bShowWaitPopUp; }
    }

    void Start()
    {
        m_bInitialized = false;
    }

	/// <summary>
	/// Called to open the shop. The first call builds the element lists and resets the panels.
	/// Every call reloads the tutorial stage and then either refreshes the consumables view or
	/// hands control to StartFTUE, which does its own panel switch and refresh.
	/// </summary>
	public void Initialize()
	{
		if (!m_bInitialized)
		{
			m_bInitialized = true;

			// Initialize list if not done already
			if (m_Elements == null && m_LockedElements == null)
			{
				// Both lists are created together here and nowhere else, so they are either both
				// null or both set.
				m_Elements = new List<UIShopElement>();
				m_LockedElements = new List<UIShopElement>();
				
				// Force activation of upgrades elements so they get initialized
				NGUITools.SetActive(Upgrades_Panel.gameObject, true);
				NGUITools.SetActive(Premiums_Panel.gameObject, true);
                // GetComponentsInChildren without includeInactive skips components on inactive
                // objects. That is why the three panels hidden by default are switched on before
                // the search. An element under any other inactive object would end up in neither
                // list.
                NGUITools.SetActive(GemsPack_Panel.gameObject, true);
				
				// Browse all child element components and add them to the list
				UIShopElement[] elements = GetComponentsInChildren<UIShopElement>();
				for (int i = 0; i < elements.Length; ++i)
				{
                    // Each element goes into exactly one list, chosen only by its m_LockedGUI flag
                    // and not by the current lock state of its item.
                    if (elements[i].m_LockedGUI)
                    {
                        m_LockedElements.Add(elements[i]);
                    }
                    else
                    {
                        m_Elements.Add(elements[i]);
                    }
				}
			}
			
			// Deactivate panels
			NGUITools.SetActive(Consumables_Panel.gameObject, true);
			// Only the consumables panel stays on after setup. The other three panels were
			// switched on just long enough for their elements to be found.
			NGUITools.SetActive(Upgrades_Panel.gameObject, false);
			NGUITools.SetActive(Premiums_Panel.gameObject, false);
            NGUITools.SetActive(GemsPack_Panel.gameObject, false);
        }

        // The tutorial stage is read on every Initialize call, even when the one-time setup above
        // is skipped. The default eNoFTUE is the same value CompleteFTUE writes back, so a missing
        // key and a finished tutorial are treated alike.
        m_eFTUEStore = (EFTUEStoreType)PlayerPrefs.GetInt("FTUEStore", (int)EFTUEStoreType.eNoFTUE);
        // Check if we have to play the FTUE in the shop
        if (m_eFTUEStore == EFTUEStoreType.eNoFTUE)
        {
            // The panel switch comes before Refresh, so the category button's own handlers run
            // first and the element refresh then sets the final state of the visible items.
            SwitchToPanel(EStoreElementType.Consumable);
            Refresh();
        }
        else
        {
            // StartFTUE switches panels, refreshes and limits the buttons itself, so no Refresh is
            // needed on this path.
            StartFTUE();
        }

    }
	
	/// <summary>
	/// Updates the currency labels and then every element. It has no other side effects, so callers
	/// may run it at any time after Initialize.
	/// </summary>
	public void Refresh()
	{
		UpdateBalance();
		UpdateElements();
	}
	
	/// <summary>
	/// Simulates a tap on the category button whose m_Type matches eType. Only the first match is
	/// clicked, and if no active button matches, nothing happens. The matching button must also
	/// carry SRC_ShowAndHide and SRC_StoreReset, because their GetComponent results are used
	/// without null checks.
	/// </summary>
	public void SwitchToPanel(EStoreElementType eType)
	{
		// FindObjectsOfType only returns active objects, so a category button whose object is
		// inactive cannot be selected this way.
		UIShopCategoryButton[] buttons = FindObjectsOfType(typeof(UIShopCategoryButton)) as UIShopCategoryButton[];
		
		foreach (UIShopCategoryButton button in buttons)
		{
            if (button.m_Type == eType)
            {
                // The three OnClick calls run in this fixed order on the same GameObject, ending
                // with the category button's own handler.
                button.gameObject.GetComponent<SRC_ShowAndHide>().OnClick();
                button.gameObject.GetComponent<SRC_StoreReset>().OnClick();
                button.OnClick();
                return;
            }
		}
	}
	
	/// <summary>
	/// Entry point for every buy button. For the four in-game currency types it buys the item,
	/// refreshes all elements so quantities and buttons show the new state, and then shows the
	/// popup. An element type outside the five cases does nothing but refresh the balance labels.
	/// </summary>
	public void OnBuyButtonClick(UIShopButton button, UIShopElement element)
	{		
		// Multi-touch taps are ignored so that a second finger cannot trigger a purchase.
		if (UICamera.touchCount > 1)
		{
			return;
		}
	
		switch (element.m_Type)
		{
        case EStoreElementType.Consumable:
            {
                BuyConsumable(button, element);
                UpdateElements();
                // The popup is shown after the refresh. When it ends a tutorial, the refresh has
                // already run with the tutorial stage still set.
                ShowItemBoughtPopUp(element);
            }
            break;
        case EStoreElementType.Upgrade: 
            {
                BuyUpgrade(button, element);
                UpdateElements();
                ShowItemBoughtPopUp(element);
            }
            break;
        case EStoreElementType.Unlock:
            {
                BuyUnlock(button, element);
                UpdateElements();
                ShowItemBoughtPopUp(element);
            }
            break;
        case EStoreElementType.Premium:
            {
                BuyPremium(button, element);
                UpdateElements();
                ShowItemBoughtPopUp(element);
            }
            break;
        // Gem packs are paid with real money through StoreManager. No balance is deducted here and
        // no popup is shown. The flow goes through the wait, fail and already-bought popups
        // instead.
        case EStoreElementType.GemsPack:
            {
                BuyGemsPack(button, element);
            }
            break;
		}

		// Balance labels are refreshed after every branch, the gem pack branch included.
		UpdateBalance();
	}

    /// <summary>
    /// Looks up the consumable's price for the currency of the pressed button, subtracts it from
    /// the profile's float balance and reports it. Example: credit price 50 with CreditsAmount 120
    /// leaves 70 and reports (50, "Coins"). The quantity gained comes from
    /// StoreManager.OnConsumableBought, not from this method.
    /// </summary>
    private void BuyConsumable(UIShopButton button, UIShopElement element)
    {
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
        float fPrice = 0.0f;
        string sCurrency = string.Empty;

        // Any button type other than credits or jewels leaves the price at 0 and the currency
        // empty. The purchase is still reported with those values.
        switch (button.m_Type)
        {
            case UIShopButton.EType.BuyWithCredits:
                {
                    // The store entry is read again at purchase time, so the price charged is the
                    // store's current price, not the one the label showed.
                    fPrice = MonoSingleton<StoreManager>.Instance.GetConsumable(element.m_ConsumableType).CreditPrice;
                    playerProfile.CreditsAmount -= fPrice;
                    sCurrency = "Coins";
                }
                break;
            case UIShopButton.EType.BuyWithJewels:
                {
                    fPrice = MonoSingleton<StoreManager>.Instance.GetConsumable(element.m_ConsumableType).JewelPrice;
                    playerProfile.JewelsAmount -= fPrice;
                    sCurrency = "Gems";
                }
                break;

            default:
                break;
        }
        // The float price is cast to int for reporting, so any fractional part is truncated. For
        // example, 12.7 is reported as 12.
        MonoSingleton<StoreManager>.Instance.OnConsumableBought(element.m_ConsumableType, (int)fPrice, sCurrency);
    }

    /// <summary>
    /// Charges the price of the next level and reports it. Buttons can only be enabled after
    /// UpgradeRefresh has synced the store's upgrade object to the profile level, so NextLevel here
    /// matches the level the player sees.
    /// </summary>
    private void BuyUpgrade(UIShopButton button, UIShopElement element)
    {
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
        float fPrice = 0.0f;
        string sCurrency = string.Empty;

        Upgrade upgrade = MonoSingleton<StoreManager>.Instance.GetUpgrade(element.m_UpgradeType);
        switch (button.m_Type)
        {
            case UIShopButton.EType.BuyWithCredits:
                {
                    // The price is for NextLevel, read before OnUpgradeBought, so it is the cost
                    // of the level being bought.
                    fPrice = upgrade.GetCreditPrice(upgrade.NextLevel);
                    playerProfile.CreditsAmount -= fPrice;
                    sCurrency = "Coins";
                }
                break;
            case UIShopButton.EType.BuyWithJewels:
                {
                    fPrice = upgrade.GetJewelsPrice(upgrade.NextLevel);
                    playerProfile.JewelsAmount -= fPrice;
                    sCurrency = "Gems";
                }
                break;

            default:
                break;
        }
        MonoSingleton<StoreManager>.Instance.OnUpgradeBought(element.m_UpgradeType, (int)fPrice, sCurrency);
    }

    /// <summary>
    /// Same flow as BuyConsumable, using the unlock's flat credit or jewel price from
    /// StoreManager.GetUnlock.
    /// </summary>
    private void BuyUnlock(UIShopButton button, UIShopElement element)
    {
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
        float fPrice = 0.0f;
        string sCurrency = string.Empty;

        switch (button.m_Type)
        {
            case UIShopButton.EType.BuyWithCredits:
                {
                    fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(element.m_UnlockType).CreditPrice;
                    playerProfile.CreditsAmount -= fPrice;
                    sCurrency = "Coins";
                }
                break;
            case UIShopButton.EType.BuyWithJewels:
                {
                    fPrice = MonoSingleton<StoreManager>.Instance.GetUnlock(element.m_UnlockType).JewelPrice;
                    playerProfile.JewelsAmount -= fPrice;
                    sCurrency = "Gems";
                }
                break;

            default:
                break;
        }
        MonoSingleton<StoreManager>.Instance.OnUnlockBought(element.m_UnlockType, (int)fPrice, sCurrency);
    }

    /// <summary>
    /// Same flow as BuyConsumable, using the premium's flat credit or jewel price, followed by a
    /// main-menu update.
    /// </summary>
    private void BuyPremium(UIShopButton button, UIShopElement element)
    {
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
        float fPrice = 0.0f;
        string sCurrency = string.Empty;

        switch (button.m_Type)
        {
            case UIShopButton.EType.BuyWithCredits:
                {
                    fPrice = MonoSingleton<StoreManager>.Instance.GetPremium(element.m_PremiumType).CreditPrice;
                    playerProfile.CreditsAmount -= fPrice;
                    sCurrency = "Coins";
                }
                break;
            case UIShopButton.EType.BuyWithJewels:
                {
                    fPrice = MonoSingleton<StoreManager>.Instance.GetPremium(element.m_PremiumType).JewelPrice;
                    playerProfile.JewelsAmount -= fPrice;
                    sCurrency = "Gems";
                }
                break;

            default:
                break;
        }
        MonoSingleton<StoreManager>.Instance.OnPremiumBought(element.m_PremiumType, (int)fPrice, sCurrency);
        // Premium items can change the ranger shown in the main menu, so that view is refreshed
        // (the in-run shop has no main menu).
        if (MonoSingleton<SRC_MainMenu>.Instance != null)
            MonoSingleton<SRC_MainMenu>.Instance.UpdateRangerInfo();
    }
    
    /// <summary>
    /// Gem packs change nothing locally. The real-money flow, including any wait, fail or
    /// already-bought popups, is driven from StoreManager.
    /// </summary>
    private void BuyGemsPack(UIShopButton button, UIShopElement element)
    {
        MonoSingleton<StoreManager>.Instance.BuyingGemsPack(button, element);
    }

    /// <summary>
    /// Shows the not-enough-currency popup for the pressed button's currency. A button type other
    /// than credits or jewels still activates the popup, but keeps whatever text and cancel state
    /// it had before.
    /// </summary>
    public void ShowCantBuyPopUp(UIShopButton button, UIShopElement element)
    {
        if (m_PopUpPurchase != null)
        {
            switch (button.m_Type)
		    {
		        // Credits shortfall: the popup has no cancel button. Gems shortfall: a cancel
		        // button is shown.
		        case UIShopButton.EType.BuyWithCredits:
                    m_PopUpPurchase.SetCantBuyWithCreditsText();
                    m_PopUpPurchase.ShowCancelButton(false);
                    break;
		        case UIShopButton.EType.BuyWithJewels:
                    m_PopUpPurchase.SetCantBuyWithGemsText();
                    m_PopUpPurchase.ShowCancelButton(true);
			        break;
	        }

            m_PopUpPurchase.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same popup as the gems shortfall, for use outside the shop's own buy buttons.
    /// </summary>
    public void ShowCantBuyPopUpMarathon()
    {
        if (m_PopUpPurchase != null)
        {
            m_PopUpPurchase.SetCantBuyWithGemsText();
            m_PopUpPurchase.ShowCancelButton(true);

            m_PopUpPurchase.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Activates the shared popup with the cancel button hidden. When a tutorial stage is active,
    /// it ends the tutorial and shows that stage's text instead of naming the element.
    /// </summary>
    public void ShowItemBoughtPopUp(UIShopElement element)
    {
        if (m_PopUpPurchase != null)
        {
            m_PopUpPurchase.ShowCancelButton(false);
            m_PopUpPurchase.gameObject.SetActive(true);

            // The tutorial text replaces the usual "you bought" text. CompleteFTUE runs before the
            // text is set, so the tutorial is finished by the first purchase of any kind while a
            // tutorial stage is active.
            switch (m_eFTUEStore)
            {
                case EFTUEStoreType.eFTUEStore1:
                    CompleteFTUE();
                    m_PopUpPurchase.SetFTUEStore1Text();
                    break;

                case EFTUEStoreType.eFTUEStore2:
                    CompleteFTUE();
                    m_PopUpPurchase.SetFTUEStore2Text();
                    break;

                default:
                    m_PopUpPurchase.SetYouBoughtText(element);
                    break;
            }
        }
    }

    /// <summary>
    /// IsWaitPopUpShown tracks this flag, so show and hide must both go through these methods.
    /// </summary>
    public void ShowWaitPopup()
    {
        // The flag is set before the object is activated, so IsWaitPopUpShown is already true
        // while the popup becomes visible.
        m_bShowWaitPopUp = true;
        popupWaiting.SetActive(true);
        Debug.Log("ShowWaitPopup showed!");
    }

    public void HideWaitPopup()
    {
        m_bShowWaitPopUp = false;
        popupWaiting.SetActive(false);
        Debug.Log("ShowWaitPopup hidden");
    }

    /// <summary>
    /// The message is always "server down", whatever eResult is. The title child is re-enabled,
    /// because ShowAlreadyBoughtPopUp hides it.
    /// </summary>
    public void ShowBuyFailPopUp(StorePurchase.PurchaseResult eResult)
    {
        // Reuses popupFailed for the server-down message. eResult is not read.
        if (popupFailed != null)
        {
            popupFailed.SetActive(true);

            // includeInactive is true here, so the Title child is found and re-enabled even when
            // ShowAlreadyBoughtPopUp left it inactive.
            UILocalize[] labels = popupFailed.GetComponentsInChildren<UILocalize>(true);

            foreach (UILocalize item in labels)
            {
                // Children are found by GameObject name, so "Description" and "Title" must match
                // the prefab.
                if (item.gameObject.name == "Description")
                {
                    // The key is set first and Localize is called after, so the label text updates
                    // at once rather than on its next localization pass.
                    item.key = ("PopUp_Title_ServerDown");
                    item.Localize();
                }
                if (item.gameObject.name == "Title")
                {
                    item.gameObject.SetActive(true);
                }

                
            }

            Debug.Log("ShowBuyFailPopUp displayed: Server is down, retry later!");
        }
    }

    /// <summary>
    /// Reuses popupFailed with the already-bought description and no title.
    /// </summary>
    public void ShowAlreadyBoughtPopUp()
    {
        if (popupFailed != null)
        {
            popupFailed.SetActive(true);

            // No includeInactive here, so a Title that is already inactive is skipped. It stays
            // hidden either way, which gives the same result.
            UILocalize[] labels = popupFailed.GetComponentsInChildren<UILocalize>();
            foreach (UILocalize item in labels)
            {
                if (item.gameObject.name == "Description")
                {
                    item.key = ("StorePack_Already_Bought");
                    item.Localize();
                }
                if (item.gameObject.name == "Title")
                {
                    item.gameObject.SetActive(false);
                }
            }
            Debug.Log("ShowAlreadyBoughtPopUp displayed: You already bought this item");
        }
    }

	/// <summary>
	/// bLocked says which list the element came from. The visible copy is the locked-GUI one when
	/// the item is locked, and the normal one otherwise. bForceToBeLocked treats the item as locked
	/// regardless of the profile, which the tutorials use.
	/// </summary>
	private void ConsumableRefresh(UIShopElement element, bool bLocked, bool bForceToBeLocked = false)
	{
        // Sets one consumable element for display. It writes the owned quantity, resets and then
        // fills the price and discount labels, picks visibility from the lock state and bLocked,
        // and enables a buy button for each currency with a positive price while under the cap. A
        // missing store entry takes the final else branch.
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;

		// The owned count from the profile, shown as is unless the item is locked, in which case
		// it is overwritten with "0".
		int iAmountOwned = playerProfile.GetConsumableAmount(element.m_ConsumableType);
		element.m_Quantity.text = iAmountOwned.ToString();

        // Labels are cleared first so that a missing store entry leaves no stale prices.
        element.SetCreditsPriceLabel(0.0f);
        element.SetJewelsPriceLabel(0.0f);
        element.SetDiscounted(false, string.Empty);
        
		Consumable consumable = MonoSingleton<StoreManager>.Instance.GetConsumable(element.m_ConsumableType);
		if (consumable != null)
		{
			element.SetCreditsPriceLabel(consumable.CreditPrice);
			element.SetJewelsPriceLabel(consumable.JewelPrice);
            element.SetDiscounted(consumable.OnDiscount, consumable.DiscountText);

            // Optional flip-card component. When it has no itemHide, visibility is set directly
            // from the lock state.
            SRC_FlipItemStore flip = element.GetComponent<SRC_FlipItemStore>();
            bool bEnableCreditBuy = false;
            bool bEnableJewelBuy = false;           

            // Locked when the profile says so or when a tutorial forces it. Both buy flags stay
            // false on this path.
            if (playerProfile.IsConsumableLocked(element.m_ConsumableType) || bForceToBeLocked)
            {
                // A locked consumable shows 0 owned, whatever the profile holds.
                element.m_Quantity.text = "0";

                // When the flip card's hidden face is inactive, the element's visibility is left
                // alone. Only the discount badge is hidden.
                if (flip != null && flip.itemHide != null)
                {
                    if (flip.itemHide.gameObject.activeInHierarchy)
                    {
                        // Locked item: the locked-GUI copy (bLocked true) is shown and the normal
                        // copy is hidden. Example: a locked drop zone shows only its entry from
                        // m_LockedElements.
                        NGUITools.SetActive(element.gameObject, bLocked);
                    }
                    else
                    {
                        if (element.m_Button != null)
                        {
                            UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                            if (bg && bg.m_Discount && bg.m_DiscountLabel)
                            {
                                NGUITools.SetActive(bg.m_Discount.gameObject, false);
                            }
                        }                            
                    }
                }
                else
                {
                    NGUITools.SetActive(element.gameObject, bLocked);
                }

				if (element.m_Button != null)
		        {
			        // The buy button's object follows the same visibility as its element.
			        NGUITools.SetActive(element.m_Button.gameObject, bLocked);
		        }
            }
			else
			{
                if (flip != null && flip.itemHide != null)
                {
                    if (flip.itemHide.gameObject.activeInHierarchy)
                    {
                        // Unlocked item: the reverse of the locked case. The normal copy is shown
                        // and the locked-GUI copy is hidden.
                        NGUITools.SetActive(element.gameObject, !bLocked);
                    }
                    else
                    {
                        if (element.m_Button != null)
                        {
                            UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                            if (bg && bg.m_Discount && bg.m_DiscountLabel)
                            {
                                NGUITools.SetActive(bg.m_Discount.gameObject, false);
                            }
                        }
                    }
                }
                else
                {
                    NGUITools.SetActive(element.gameObject, !bLocked);
                }

				if (element.m_Button != null)
		        {
			        NGUITools.SetActive(element.m_Button.gameObject, !bLocked);
		        }

                if (MonoSingleton<StoreManager>.Instance.GetConsumable(element.m_ConsumableType) != null)
			    {
                    bEnableJewelBuy = true;
                    bEnableCreditBuy = true;

                    // A price of zero or less means that currency cannot be used for this item.
                    if (consumable.CreditPrice <= 0)
                    {
                        // Example: credit price 30 with jewel price 0 leaves only the credit
                        // button enabled. With both prices at 0, neither is enabled and the cap
                        // check below is skipped.
                        bEnableCreditBuy = false;
                    }

                    if (consumable.JewelPrice <= 0)
                    {
                        bEnableJewelBuy = false;
                    }

                    if (bEnableCreditBuy || bEnableJewelBuy)
                    {
                        // The cap is 99 owned. At or above it both buy buttons are disabled and
                        // the prices are blanked.
                        if (SaveGameManager.Instance.PlayerSlot.GetConsumableAmount(element.m_ConsumableType) >=  99)
                        {
                            // Example: 99 owned with a credit price of 30 turns both buttons off,
                            // and the price labels read 0 even though the store entry exists.
                            bEnableJewelBuy = false;
                            bEnableCreditBuy = false;
                            
                            element.SetCreditsPriceLabel(0.0f);
                            element.SetJewelsPriceLabel(0.0f);
                            element.SetDiscounted(false, string.Empty);
                        }
                    }
			    }
		        else
		        {
			        Debug.LogWarning("OnConsumableClicked - consumable " + element.m_ConsumableType + " not found in the store!");
		        }
            }
            // This runs for both locked and unlocked items. Locked ones keep both buttons
            // disabled.
            element.EnableBuyButtons(bEnableCreditBuy, bEnableJewelBuy, false);
		}
		else
		{
            // No store entry: the locked-GUI copy is shown and the normal copy hidden.
            // EnableBuyButtons is not called here, so the buttons keep whatever state they had.
            NGUITools.SetActive(element.gameObject, bLocked);
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, bLocked);
            }
		}
	}

    /// <summary>
    /// This uses the same locked/normal visibility scheme as ConsumableRefresh.
    /// </summary>
    private void UpgradeRefresh(UIShopElement element, bool bLocked, bool bForceToBeLocked = false)
    {
        // Sets one upgrade element. It follows ConsumableRefresh, but the quantity reads
        // level/max, pips mark the level, prices come from the next level, lock state comes from a
        // related consumable, and each upgrade type has its own level cap.
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;

        int iAmountOwned = playerProfile.GetUpgradeLevel(element.m_UpgradeType);

        Upgrade.EType eUpgradeType = element.m_UpgradeType;
        
        element.SetCreditsPriceLabel(0.0f);
        element.SetJewelsPriceLabel(0.0f);
        element.SetDiscounted(false, string.Empty);
        
		Upgrade upgrade = MonoSingleton<StoreManager>.Instance.GetUpgrade(eUpgradeType);
		if (upgrade != null)
		{
            // The store's upgrade object is synced to the profile level before NextLevel prices
            // are read.
            upgrade.SetLevelFromInt(iAmountOwned);
            // Example: level 2 with a maximum of 4 shows "2/4". Unlike a consumable, a locked
            // upgrade keeps this text.
            element.m_Quantity.text = iAmountOwned.ToString() + "/" + upgrade.GetMaxLevel().ToString();
            // Level pips: the first iAmountOwned pips are lit. Example: level 2 of 4 lights pips 0
            // and 1. Pips beyond the array length are skipped.
            for (int i = 0; i < upgrade.GetMaxLevel(); i++)
            {
                // Pip indices stop at the smaller of GetMaxLevel and the array length, so a short
                // pip array only lights the pips it has.
                if (i < element.m_UpgradeLevel.Length)
                {
                    if (element.m_UpgradeLevel[i] != null)
                    {
                        if (i + 1 <= iAmountOwned)
                        {
                            element.m_UpgradeLevel[i].SetActive(true);
                        }
                        else
                        {
                            element.m_UpgradeLevel[i].SetActive(false);
                        }
                    }
                }
            }

			// These are the prices of NextLevel after the sync above, the same values BuyUpgrade
			// charges.
			element.SetCreditsPriceLabel(upgrade.GetCreditPrice(upgrade.NextLevel));
			element.SetJewelsPriceLabel(upgrade.GetJewelsPrice(upgrade.NextLevel));
            element.SetDiscounted(upgrade.GetOnDiscount(upgrade.NextLevel), upgrade.GetDiscountText(upgrade.NextLevel));
            
            SRC_FlipItemStore flip = element.GetComponent<SRC_FlipItemStore>();
            bool bEnableCreditBuy = false;
            bool bEnableJewelBuy = false;            
            bool bLockedUpgrade = false;

            if (bForceToBeLocked)
            {
                bLockedUpgrade = true;
            }
            else
            {
                // Magnet boost and drop zone upgrades stay locked until their matching consumable
                // is unlocked.
                switch (upgrade.Type)
                {
                    case Upgrade.EType.MagnetBoost:
                        // The magnet boost upgrade is locked exactly while the CreditMagnet
                        // consumable is locked in the profile.
                        bLockedUpgrade = playerProfile.IsConsumableLocked(Consumable.EType.CreditMagnet);
                        break;

                    case Upgrade.EType.DropZoneUpgrade:
                        bLockedUpgrade = playerProfile.IsConsumableLocked(Consumable.EType.DropZone);
                        break;

                    default:
                        bLockedUpgrade = false;
                        break;
                }
            }

            // A locked upgrade keeps both buy flags false, so its buttons are disabled on
            // whichever copy is visible.
            if (bLockedUpgrade)
            {
                if (flip != null && flip.itemHide != null)
                {
                    if (flip.itemHide.gameObject.activeInHierarchy)
                    {
                        NGUITools.SetActive(element.gameObject, bLocked);
                    }
                    else
                    {
                        if (element.m_Button != null)
                        {
                            UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                            if (bg && bg.m_Discount && bg.m_DiscountLabel)
                            {
                                NGUITools.SetActive(bg.m_Discount.gameObject, false);
                            }
                        }
                    }
                }
                else
                {
                    NGUITools.SetActive(element.gameObject, bLocked);
                }
                if (element.m_Button != null)
                {
                    NGUITools.SetActive(element.m_Button.gameObject, bLocked);
                }
            }
			else
			{
                if (flip != null && flip.itemHide != null)
                {
                    if (flip.itemHide.gameObject.activeInHierarchy)
                    {
                        NGUITools.SetActive(element.gameObject, !bLocked);
                    }
                    else
                    {
                        if (element.m_Button != null)
                        {
                            UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                            if (bg && bg.m_Discount && bg.m_DiscountLabel)
                            {
                                NGUITools.SetActive(bg.m_Discount.gameObject, false);
                            }
                        }
                    }
                }
                else
                {
                    NGUITools.SetActive(element.gameObject, !bLocked);
                }

                if (element.m_Button != null)
                {
                    NGUITools.SetActive(element.m_Button.gameObject, !bLocked);
                } 

                // Each currency is enabled only when its next-level price is positive. The level
                // caps below can then switch both off.
                bEnableJewelBuy = true;
                bEnableCreditBuy = true;
                if (upgrade.GetCreditPrice(upgrade.NextLevel) <= 0)
                {
                    bEnableCreditBuy = false;
                }
                if (upgrade.GetJewelsPrice(upgrade.NextLevel) <= 0)
                {
                    bEnableJewelBuy = false;
                }              

                if (bEnableCreditBuy || bEnableJewelBuy)
                {
                    // Per-upgrade level caps. At or above the cap, both buy buttons are disabled.
                    // Example: drop zone stops at 2, meditation at 5. These caps are separate from
                    // GetMaxLevel, so both must be kept in step.
                    switch (element.m_UpgradeType)
                    {
                        case Upgrade.EType.DropZoneUpgrade:
                            // Example: a drop zone upgrade at level 2 disables both buttons even
                            // when NextLevel still has a positive price.
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(eUpgradeType) >= 2)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;

                        case Upgrade.EType.SmallHealth:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.SmallHealth) >= 3)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;
                        case Upgrade.EType.SlideRoll:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.SlideRoll) >= 1)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;
                        case Upgrade.EType.GlideJump:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.GlideJump) >= 1)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;
                        case Upgrade.EType.CutlassDamage:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.CutlassDamage) >= 4)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;
                        case Upgrade.EType.MagnetBoost:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.MagnetBoost) >= 3)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;
                        case Upgrade.EType.Meditation:
                            if (SaveGameManager.Instance.PlayerSlot.GetUpgradeLevel(Upgrade.EType.Meditation) >= 5)
                            {
                                bEnableCreditBuy = false;
                                bEnableJewelBuy = false;
                            }
                            break;

                        default:
                            break;
                    }
                }
			}
            // The third argument is the money button, which stays off for every upgrade.
            element.EnableBuyButtons(bEnableCreditBuy, bEnableJewelBuy, false);
		}
		else
		{
			// No store entry: the quantity reads "0" and the locked-GUI copy is shown. The buy
			// buttons are not touched.
			element.m_Quantity.text = "0";
            NGUITools.SetActive(element.gameObject, bLocked);
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, bLocked);
            }
		}
    }

    /// <summary>
    /// Unlocks have no locked state of their own: the element is always treated as unlocked.
    /// </summary>
    private void UnlockRefresh(UIShopElement element, bool bLocked)
    {
        // Sets one unlock element: the owned amount, flat prices, pips for the amount owned, and
        // buy buttons that are enabled only for a positive price while nothing is owned yet.
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;

        int iAmountOwned = playerProfile.GetUnlockAmount(element.m_UnlockType);
        element.m_Quantity.text = iAmountOwned.ToString();

        element.SetCreditsPriceLabel(0.0f);
        element.SetJewelsPriceLabel(0.0f);
        element.SetDiscounted(false, string.Empty);

        Unlock unlock = MonoSingleton<StoreManager>.Instance.GetUnlock(element.m_UnlockType);
        if (unlock != null)
        {
            element.SetCreditsPriceLabel(unlock.CreditPrice);
            element.SetJewelsPriceLabel(unlock.JewelPrice);
            element.SetDiscounted(unlock.OnDiscount, unlock.DiscountText);

            // This loop runs over the whole pip array, unlike the upgrade version. Example: 1
            // owned with three pips lights pip 0 and turns pips 1 and 2 off.
            for (int i = 0; i < element.m_UpgradeLevel.Length; ++i)
            {
                if (element.m_UpgradeLevel[i] != null)
                {
                    if (i + 1 <= iAmountOwned)
                    {
                        element.m_UpgradeLevel[i].SetActive(true);
                    }
                    else
                    {
                        element.m_UpgradeLevel[i].SetActive(false);
                    }
                }
            }

            SRC_FlipItemStore flip = element.GetComponent<SRC_FlipItemStore>();
            bool bEnableCreditBuy = false;
            bool bEnableJewelBuy = false;

            if (flip != null && flip.itemHide != null)
            {
                if (flip.itemHide.gameObject.activeInHierarchy)
                {
                    // Always the unlocked rule: the normal copy is shown and the locked-GUI copy
                    // is hidden.
                    NGUITools.SetActive(element.gameObject, !bLocked);
                }
                else
                {
                    if (element.m_Button != null)
                    {
                        UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                        if (bg && bg.m_Discount && bg.m_DiscountLabel)
                        {
                            NGUITools.SetActive(bg.m_Discount.gameObject, false);
                        }
                    }
                }
            }
            else
            {
                NGUITools.SetActive(element.gameObject, !bLocked);
            }
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, !bLocked);
            }

            if (MonoSingleton<StoreManager>.Instance.GetUnlock(element.m_UnlockType) != null)
            {
                bEnableJewelBuy = true;
                bEnableCreditBuy = true;

                if (unlock.CreditPrice <= 0)
                {
                    bEnableCreditBuy = false;
                }

                if (unlock.JewelPrice <= 0)
                {
                    bEnableJewelBuy = false;
                }

                if (bEnableCreditBuy || bEnableJewelBuy)
                {
                    // One copy is enough: once owned, buying is disabled and prices are cleared.
                    if (SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(element.m_UnlockType) >= 1)
                    {
                        // Once owned, both buttons turn off and the price labels are cleared, even
                        // though the store still lists prices.
                        bEnableJewelBuy = false;
                        bEnableCreditBuy = false;

                        element.SetCreditsPriceLabel(0.0f);
                        element.SetJewelsPriceLabel(0.0f);
                        element.SetDiscounted(false, string.Empty);
                    }
                }
            }
            else
            {
                Debug.LogWarning("OnUnlockClicked - Unlock " + element.m_UnlockType + " not found in the store!");
            }

            // The money button stays off for unlocks.
            element.EnableBuyButtons(bEnableCreditBuy, bEnableJewelBuy, false);
        }
        else
        {
            // No store entry: the locked-GUI copy is shown and the buttons are left as they were.
            NGUITools.SetActive(element.gameObject, bLocked);
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, bLocked);
            }
        }
    }

    /// <summary>
    /// Premiums follow the same rules as unlocks: always visible as unlocked, and a single purchase
    /// only.
    /// </summary>
    private void PremiumRefresh(UIShopElement element, bool bLocked)
    {
        // Sets one premium element. It is step for step the same as UnlockRefresh, using the
        // profile's premium amount and StoreManager.GetPremium.
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;

        int iAmountOwned = playerProfile.GetPremiumAmount(element.m_PremiumType);
        element.m_Quantity.text = iAmountOwned.ToString();

        element.SetCreditsPriceLabel(0.0f);
        element.SetJewelsPriceLabel(0.0f);
        element.SetDiscounted(false, string.Empty);

        Premium premium = MonoSingleton<StoreManager>.Instance.GetPremium(element.m_PremiumType);
        if (premium != null)
        {
            element.SetCreditsPriceLabel(premium.CreditPrice);
            element.SetJewelsPriceLabel(premium.JewelPrice);
            element.SetDiscounted(premium.OnDiscount, premium.DiscountText);

            // Pips light up to the owned amount across the whole array, as in UnlockRefresh.
            for (int i = 0; i < element.m_UpgradeLevel.Length; ++i)
            {
                if (element.m_UpgradeLevel[i] != null)
                {
                    if (i + 1 <= iAmountOwned)
                    {
                        element.m_UpgradeLevel[i].SetActive(true);
                    }
                    else
                    {
                        element.m_UpgradeLevel[i].SetActive(false);
                    }
                }
            }

            SRC_FlipItemStore flip = element.GetComponent<SRC_FlipItemStore>();
            bool bEnableCreditBuy = false;
            bool bEnableJewelBuy = false;

            if (flip != null && flip.itemHide != null)
            {
                if (flip.itemHide.gameObject.activeInHierarchy)
                {
                    NGUITools.SetActive(element.gameObject, !bLocked);
                }
                else
                {
                    if (element.m_Button != null)
                    {
                        UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                        if (bg && bg.m_Discount && bg.m_DiscountLabel)
                        {
                            NGUITools.SetActive(bg.m_Discount.gameObject, false);
                        }
                    }
                }
            }
            else
            {
                NGUITools.SetActive(element.gameObject, !bLocked);
            }
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, !bLocked);
            }

            if (MonoSingleton<StoreManager>.Instance.GetPremium(element.m_PremiumType) != null)
            {
                bEnableJewelBuy = true;
                bEnableCreditBuy = true;

                if (premium.CreditPrice <= 0)
                {
                    bEnableCreditBuy = false;
                }

                if (premium.JewelPrice <= 0)
                {
                    bEnableJewelBuy = false;
                }

                if (bEnableCreditBuy || bEnableJewelBuy)
                {
                    // At least one owned disables both buttons and blanks the prices, so each
                    // premium can be bought only once from this screen.
                    if (SaveGameManager.Instance.PlayerSlot.GetPremiumAmount(element.m_PremiumType) >= 1)
                    {
                        bEnableJewelBuy = false;
                        bEnableCreditBuy = false;

                        element.SetCreditsPriceLabel(0.0f);
                        element.SetJewelsPriceLabel(0.0f);
                        element.SetDiscounted(false, string.Empty);
                    }
                }
            }
            else
            {
                Debug.LogWarning("OnPremiumClicked - Premium " + element.m_PremiumType + " not found in the store!");
            }

            // Only the credit and jewel buttons are considered. The money button stays off.
            element.EnableBuyButtons(bEnableCreditBuy, bEnableJewelBuy, false);
        }
        else
        {
            // A premium with no store entry shows the locked-GUI copy and leaves its buttons
            // unchanged.
            NGUITools.SetActive(element.gameObject, bLocked);
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, bLocked);
            }
        }
    }

    /// <summary>
    /// A gem pack with no store entry is shown as unavailable, with the "no connection" text. Only
    /// the money button is enabled when the pack exists.
    /// </summary>
    private void GemsPackRefresh(UIShopElement element, bool bLocked)
    {
        // Gem packs have no profile data. Everything shown comes from the StoreManager entry, and
        // the owned count is not read.
        GemsPack gem = MonoSingleton<StoreManager>.Instance.GetGemsPack(element.m_GemsPackType);

        // Cleared first so that a pack missing from the store shows no discount.
        element.SetDiscounted(false, string.Empty);
        if (gem != null)
        {
            element.SetDiscounted(gem.OnDiscount, gem.DiscountText);
            SRC_FlipItemStore flip = element.GetComponent<SRC_FlipItemStore>();
            if (flip != null && flip.itemHide != null)
            {
                if (flip.itemHide.gameObject.activeInHierarchy)
                {
                    NGUITools.SetActive(element.gameObject, !bLocked);
                }
                else
                {
                    if (element.m_Button != null)
                    {
                        UIShopElementBackground bg = element.m_Button.GetComponent<UIShopElementBackground>();
                        if (bg && bg.m_Discount && bg.m_DiscountLabel)
                        {
                            NGUITools.SetActive(bg.m_Discount.gameObject, false);
                        }
                    }
                }
            }
            else
            {
                NGUITools.SetActive(element.gameObject, !bLocked);
            }
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, !bLocked);
            }
            // The price and currency symbol come straight from the pack entry; credit and jewel
            // labels are not set for gem packs.
            element.SetMoneyPriceLabel(gem.Price, gem.CurrencySymbol);
            // Only the money button is enabled. Credits and jewels cannot buy gem packs.
            element.EnableBuyButtons(false, false, true);

            if (element.m_Quantity != null)
            {
                // Shows how many gems the pack contains, not how many the player owns.
                element.m_Quantity.text = gem.Quantity.ToString();
            }

            if ((element.m_DescriptionText != null) && (element.m_LocalizerKey != null))
            {
                // The localized string must contain a {0} placeholder, which receives the gem
                // quantity.
                element.m_DescriptionText.text = string.Format(Localization.Localize(element.m_LocalizerKey), gem.Quantity);
            }

            if ((element.m_DescriptionLockText != null) && (element.m_LocalizerKey != null))
            {
                // The locked-GUI description gets the same text, so both copies agree.
                element.m_DescriptionLockText.text = string.Format(Localization.Localize(element.m_LocalizerKey), gem.Quantity);
            }
        }
        else
        {
            // Missing pack: the locked-GUI copy is shown and every buy button is turned off, so
            // the pack cannot be bought until a later refresh finds it.
            NGUITools.SetActive(element.gameObject, bLocked);
            if (element.m_Button != null)
            {
                NGUITools.SetActive(element.m_Button.gameObject, bLocked);
            }
            element.SetMoneyPriceLabel(string.Empty, string.Empty);
            element.EnableBuyButtons(false, false, false);

            if (element.m_Quantity != null)
            {
                // The quantity is blanked rather than set to "0".
                element.m_Quantity.text = string.Empty;
            }

            if (element.m_DescriptionText != null)
            {               
                element.m_DescriptionText.text = Localization.Localize("StoreItem_Description_NoConnection");
            }

            if (element.m_DescriptionLockText != null)
            {
                element.m_DescriptionLockText.text = Localization.Localize("StoreItem_Description_NoConnection");
            }
            
        }
    }

    /// <summary>
    /// Success clears the label. Any other result shows the enum name as raw text.
    /// </summary>
    public void DisplayStoreError()
    {
        // Reads StoreManager's last error type. A null label makes this a no-op.
        if (labelStoreError != null)
        {
            switch(MonoSingleton<StoreManager>.Instance.ErrorType)
            {
                case StorePurchase.PurchaseResult.Success:
                    labelStoreError.text = string.Empty;
                    break;
                default:
                    labelStoreError.text = MonoSingleton<StoreManager>.Instance.ErrorType.ToString();
                    break;
            }
            
        }
    }

	/// <summary>
	/// Copies the profile's credit and jewel balances into the labels using the default float
	/// formatting, so a fractional balance shows its decimals. Each label is optional.
	/// </summary>
	public void UpdateBalance()
	{
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
		if (Credits_Amount_Label != null)
		{
			Credits_Amount_Label.text = playerProfile.CreditsAmount.ToString();
		}
		if (Jewels_Amount_Label != null)
		{
			Jewels_Amount_Label.text = playerProfile.JewelsAmount.ToString();
		}
	}
	
	/// <summary>
	/// The error label is cleared on every refresh, so DisplayStoreError must be called after this
	/// to keep a message showing.
	/// </summary>
	public void UpdateElements()
	{
        // Cleared first, as noted above, so DisplayStoreError has to run after each refresh to
        // keep an error showing.
        if (labelStoreError != null)
        {
            labelStoreError.text = string.Empty;
        }

		if (m_Elements != null)
		{
			// Each element is matched against every type by separate if statements. An element
			// whose type is none of the five is left untouched.
			foreach (UIShopElement element in m_Elements)
			{
				if (element.m_Type == EStoreElementType.Consumable)
				{
                    // During the first tutorial only the credit magnet stays buyable. Every other
                    // consumable is forced into its locked state.
                    if (m_eFTUEStore == EFTUEStoreType.eFTUEStore1)
                    {
                        if (element.m_ConsumableType == Consumable.EType.CreditMagnet)
                        {
                            // Arguments are (element, bLocked, bForceToBeLocked). Normal copies
                            // always pass bLocked false, and the tutorial only decides the forcing
                            // flag.
                            ConsumableRefresh(element, false, false);
                        }
                        else
                        {
                            ConsumableRefresh(element, false, true);
                        }
                    }
                    else
                    {
                        ConsumableRefresh(element, false, false);
                    }
				}
                if (element.m_Type == EStoreElementType.Premium)
                {
                    PremiumRefresh(element, false);
                }
				if (element.m_Type == EStoreElementType.Upgrade)
                {
                    // During the second tutorial only the magnet boost upgrade stays buyable.
                    // Every other upgrade is forced into its locked state.
                    if (m_eFTUEStore == EFTUEStoreType.eFTUEStore2)
                    {
                        if (element.m_UpgradeType == Upgrade.EType.MagnetBoost)
                        {
                            UpgradeRefresh(element, false, false);
                        }
                        else
                        {
                            UpgradeRefresh(element, false, true);
                        }
                    }
                    else
                    {
                        UpgradeRefresh(element, false, false);
                    }
				}
                if (element.m_Type == EStoreElementType.Unlock)
                {
                    UnlockRefresh(element, false);
                }
                if (element.m_Type == EStoreElementType.GemsPack)
                {
                    GemsPackRefresh(element, false);
                }
			}
		}

        if (m_LockedElements != null)
        {
            // The same per-type rules with bLocked true, so each item's locked-GUI copy gets the
            // opposite visibility to its normal copy.
            foreach (UIShopElement element in m_LockedElements)
            {
                if (element.m_Type == EStoreElementType.Consumable)
                {
                    if (m_eFTUEStore == EFTUEStoreType.eFTUEStore1)
                    {
                        if (element.m_ConsumableType == Consumable.EType.CreditMagnet)
                        {
                            ConsumableRefresh(element, true, false);
                        }
                        else
                        {
                            ConsumableRefresh(element, true, true);
                        }
                    }
                    else
                    {
                        ConsumableRefresh(element, true, false);
                    }
                }
                if (element.m_Type == EStoreElementType.Premium)
                {
                    PremiumRefresh(element, true);
                }
                if (element.m_Type == EStoreElementType.Upgrade)
                {
                    if (m_eFTUEStore == EFTUEStoreType.eFTUEStore2)
                    {
                        if (element.m_UpgradeType == Upgrade.EType.MagnetBoost)
                        {
                            UpgradeRefresh(element, true, false);
                        }
                        else
                        {
                            UpgradeRefresh(element, true, true);
                        }
                    }
                    else
                    {
                        UpgradeRefresh(element, true, false);
                    }
                }
                if (element.m_Type == EStoreElementType.Unlock)
                {
                    UnlockRefresh(element, true);
                }
                if (element.m_Type == EStoreElementType.GemsPack)
                {
                    GemsPackRefresh(element, true);
                }
            }
        }

        // The badges are updated after every element, with one call per category. Unlock items
        // have no badge.
        UpdateDiscountCountLabel(EStoreElementType.Consumable, m_ConsumableDiscountsAmount);
        UpdateDiscountCountLabel(EStoreElementType.Upgrade, m_UpgradesDiscountsAmount);
        UpdateDiscountCountLabel(EStoreElementType.Premium, m_PremiumDiscountsAmount);
        UpdateDiscountCountLabel(EStoreElementType.GemsPack, m_GemsPackDiscountsAmount);
    }

    /// <summary>
    /// The badge is hidden when the count is zero or when no child label exists to show the number.
    /// </summary>
    private void UpdateDiscountCountLabel(EStoreElementType eType, GameObject notification)
    {
        // The count comes from StoreManager for the whole category, not from the elements
        // refreshed above.
        int iAmount = MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(eType);
        if (notification != null)
        {
            if (iAmount > 0)
            {
                NGUITools.SetActive(notification, true);
                // The badge is activated before the search because GetComponentInChildren skips
                // inactive objects by default. A label that is itself inactive is still not found,
                // and the badge is then hidden.
                UILabel lbl = notification.GetComponentInChildren<UILabel>();
                if (lbl != null)
                {
                    lbl.text = iAmount.ToString();
                }
                else
                {
                    NGUITools.SetActive(notification, false);
                }
            }
            else
            {
                NGUITools.SetActive(notification, false);
            }
        }
    }

    /// <summary>
    /// The welcome popup coroutine waits 0.5 s, so it opens after the panel switch and refresh
    /// below.
    /// </summary>
    private void StartFTUE()
    {
        // Started first, but the 0.5 s wait lets the panel switch, the refresh and the button
        // locking below finish before the welcome text appears.
        StartCoroutine(ShowWelcomeFTUEMessage());

        switch (m_eFTUEStore)
        {
            case EFTUEStoreType.eFTUEStore1:
                {
                    SwitchToPanel(EStoreElementType.Consumable);
                    // Refresh runs with the stage already set, so every consumable except the
                    // credit magnet is forced locked and the credit magnet keeps its normal
                    // buttons.
                    Refresh();

                    // Category and back buttons are disabled, and then the buy buttons of the
                    // single tutorial item are enabled with credits only. This must come after
                    // Refresh, because Refresh resets the buy buttons.
                    EnableButtonsForFTUE(false);

                    // Only the normal list is searched, and the search stops at the first credit
                    // magnet found. Its locked-GUI copy keeps the buttons the refresh gave it.
                    if (m_Elements != null)
                    {
                        for (int i = 0; i < m_Elements.Count; ++i)
                        {
                            if (m_Elements[i].m_Type == EStoreElementType.Consumable)
                            {
                                if (m_Elements[i].m_ConsumableType == Consumable.EType.CreditMagnet)
                                {
                                    // Credits only: the jewel and money buttons are turned off
                                    // even if the refresh enabled a jewel price.
                                    m_Elements[i].EnableBuyButtons(true, false, false);
                                    break;
                                }
                            }
                        }
                    }
                }
                break;


            case EFTUEStoreType.eFTUEStore2:
                {
                    SwitchToPanel(EStoreElementType.Upgrade);
                    // Same pattern as the first stage, on the upgrades panel, with the magnet
                    // boost as the only buyable upgrade.
                    Refresh();

                    EnableButtonsForFTUE(false);

                    if (m_Elements != null)
                    {
                        for (int i = 0; i < m_Elements.Count; ++i)
                        {
                            if (m_Elements[i].m_Type == EStoreElementType.Upgrade)
                            {
                                if (m_Elements[i].m_UpgradeType == Upgrade.EType.MagnetBoost)
                                {
                                    // Credits only, as in the first stage, for the first magnet
                                    // boost element in the normal list.
                                    m_Elements[i].EnableBuyButtons(true, false, false);
                                    break;
                                }
                            }
                        }
                    }
                }
                break;
        }

        
    }

    /// <summary>
    /// Ends whichever tutorial stage is active. It unlocks navigation, records the matching done
    /// flag in the profile, clears the stage, re-selects that stage's panel and saves. A stage of
    /// eNoFTUE still re-enables the buttons, writes the key and saves.
    /// </summary>
    private void CompleteFTUE()
    {
        // The colliders come back first, so the category and back buttons work again before the
        // panel switch.
        EnableButtonsForFTUE(true);

        switch (m_eFTUEStore)
        {
            case EFTUEStoreType.eFTUEStore1:
                {
                    // The stage is reset to eNoFTUE before SwitchToPanel. A later UpdateElements
                    // then stops force-locking the other items and refreshes every element
                    // normally.
                    SaveGameManager.Instance.PlayerSlot.IsFTUEStore1Done = true;
                    m_eFTUEStore = EFTUEStoreType.eNoFTUE;
                    // The panel is re-selected, but UpdateElements is not called here, so items
                    // force-locked by the tutorial keep that state until the next refresh.
                    SwitchToPanel(EStoreElementType.Consumable);
                }
                break;
            case EFTUEStoreType.eFTUEStore2:
                {
                    SaveGameManager.Instance.PlayerSlot.IsFTUEStore2Done = true;
                    m_eFTUEStore = EFTUEStoreType.eNoFTUE;
                    SwitchToPanel(EStoreElementType.Upgrade);
                }
                break;
        }

        // The key is reset to eNoFTUE before the save, so the next Initialize reads the tutorial as
        // finished. The profile flags above are persisted by Save and Flush.
        PlayerPrefs.SetInt("FTUEStore", (int)EFTUEStoreType.eNoFTUE);
        // Save and then Flush, in that order, after PlayerPrefs has been written.
        SaveGameManager.Instance.Save();
        SaveGameManager.Instance.Flush();
    }

    /// <summary>
    /// Buttons are disabled through their BoxColliders, so they cannot receive NGUI clicks.
    /// FindObjectsOfType sees only active objects.
    /// </summary>
    private void EnableButtonsForFTUE(bool bEnable)
    {
        // Enable or disable category switching
        UIShopCategoryButton[] buttons = FindObjectsOfType(typeof(UIShopCategoryButton)) as UIShopCategoryButton[];

        // Only category buttons on active objects are changed. A button inactive when the tutorial
        // starts keeps its collider on, and one inactive when the tutorial ends keeps it off.
        foreach (UIShopCategoryButton button in buttons)
        {
            BoxCollider col = button.gameObject.GetComponent<BoxCollider>();
            // The Unity object test skips buttons with no BoxCollider. Those stay clickable during
            // the tutorial.
            if (col)
            {
                col.enabled = bEnable;
            }
        }

        // Enable or disable back button
        if (m_BackButton != null)
        {
            // The back button is handled separately because it is not a UIShopCategoryButton and
            // would not be found by the search above.
            BoxCollider col = m_BackButton.GetComponent<BoxCollider>();
            if (col)
            {
                col.enabled = bEnable;
            }
        }



    }

    /// <summary>
    /// A stage other than the two tutorials shows the popup without changing its text.
    /// </summary>
    public IEnumerator ShowWelcomeFTUEMessage()
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the popup never appears.
        yield return new WaitForSeconds(0.5f);
        if (m_PopUpPurchase != null)
        {
            // The cancel button is hidden, so the welcome popup offers only its confirm path.
            m_PopUpPurchase.ShowCancelButton(false);
            m_PopUpPurchase.gameObject.SetActive(true);

            // The stage is read after the wait. If a purchase ended the tutorial within those 0.5
            // s, the stage is eNoFTUE and the popup opens again with the text the purchase set.
            switch (m_eFTUEStore)
            {
                case EFTUEStoreType.eFTUEStore1:
                    m_PopUpPurchase.SetFTUE1WelcomeText();
                    break;
                case EFTUEStoreType.eFTUEStore2:
                    m_PopUpPurchase.SetFTUE2WelcomeText();
                    break;
            }

            
               
        }
        
    }
}
