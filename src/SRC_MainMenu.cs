/*
 * Drives the main menu scene. On Start it picks one screen to show: the story screen when a return
 * flag is set in PlayerPrefs, character selection for a first-time player, or else the main menu.
 * It then fills in the ranger name and rank, enables menu panels, refreshes the marathon buttons
 * and the store discount badge, loads the SoundFX cookery book, and starts the date-time request
 * and the delayed daily checks. Other scripts reach it through the singleton for the sound book,
 * the wait popup and the server-down popup. A store tutorial, whose step is kept in the
 * PlayerPrefs key FTUEStore, can open the store by clicking its menu button when the player's
 * credits cover the tutorial item.
 */
using UnityEngine;
using System.Collections;

/* -----------------------------------
 * - MainMenu Controller to the menu -
 * ---------------------------------- */

public class SRC_MainMenu : MonoSingleton<SRC_MainMenu>
{
    public UILabel nickNameLabel;
    public UILocalize rankLabel;
    /// <summary>
    /// Loaded in Start from CookeryLibrary. It stays null before that, or if the library has no
    /// SoundFX book, and other menu scripts read it through SoundFXCookeryBook.
    /// </summary>
    private CookeryBook m_SoundFXCookeryBook;
    private static bool ftue = false;

    public CookeryBook SoundFXCookeryBook
    {
        get
        {
            return m_SoundFXCookeryBook;
        }
    }

    /// <summary>
    /// Rank copied from the profile by UpdateRangerInfo and read only by SetRankText to choose the
    /// label key.
    /// </summary>
    private ERangerRanks m_eCurrentRank;

    #region menu dialogues
    /// <summary>
    /// Top-level screens. Start activates exactly one of mainMenu, storyMode or charSelection and
    /// deactivates all the others.
    /// </summary>
    public GameObject mainMenu;
    public GameObject storyMode;
    public GameObject charSelection;
    public GameObject endlessMode;
    public GameObject rangerHQ;
    public GameObject store;
    public GameObject configuration;
    public GameObject facebook;

    #region menu dialogue buttons
    /// <summary>
    /// Panels whose BoxCollider and button colour CheckMenuOptions switches on or off.
    /// </summary>
    public GameObject endlessModePanel;
    public GameObject rangerHQPanel;
    public GameObject storePanel;
    public GameObject gameCenterBtn;
    public GameObject exitGameBtn;
    #endregion
    #endregion

    #region marathon level buttons
    /// <summary>
    /// Any of these may be left unassigned, because CheckMarathonButtons skips null ones.
    /// </summary>
    public UIMenuMarathonButton MarathonLvl1;
    public UIMenuMarathonButton MarathonLvl2;
    public UIMenuMarathonButton MarathonLvl3;
    public UIMenuMarathonButton MarathonLvl4;
    public UIMenuMarathonButton MarathonLvl5;
    #endregion

    public GameObject m_StoreDiscountNotification;
    public GameObject m_PopUpServerDown;
    public GameObject m_PopUpWaiting;

    /// <summary>
    /// Records whether m_PopUpWaiting was last shown or hidden. It does not change when that object
    /// is unassigned.
    /// </summary>
    private bool m_bShowWaitPopUp;

    /// <summary>
    /// Copy of the FromTally PlayerPrefs value, taken in Start before the key is cleared.
    /// </summary>
    private int fromTally;
    /// <summary>
    /// Current store tutorial step, read from PlayerPrefs in CheckAndStartFTUEStore.
    /// </summary>
    EFTUEStoreType m_eStoreFTUE;

    /// <summary>
    /// Started from Start when FromTally is set. It waits half a second, then finds the chosen
    /// level button on the story screen and calls on it what a click and a press would call.
    /// </summary>
    public IEnumerator ClickButtonDelayed()
    {
        yield return new WaitForSeconds(0.5f);

        // Picks the mission after the last level won, as SRC_LevelSelRotate reads it: after a
        // chapter's level 1 "02 Button Lvl", after its level 2 "03"; before any level, after its
        // third level (the wheel then shows the next chapter) or its bonus level, mission 1.
        int lastLevel = (int)SaveGameManager.Instance.PlayerSlot.LastLevelUnlocked;
        // Worked values: 3 gives 3 % 4 = 3, then 3 % 3 = 0, plus one makes 1. 6 gives 2 and 2,
        // plus one makes 3. 9 gives 1 and 1, plus one makes 2.
        lastLevel = lastLevel % 4 % 3;
        lastLevel++;

        // In chapter 1, where "01 Button Lvl" is hidden, "05 Button Lvl" stands for mission 1.
        string btnName = "0" + (lastLevel == 1 && SRC_LevelSectionLoadLevel.selectedChapter == 1 ? 5 : lastLevel) + " Button Lvl";
        Debug.Log(btnName);
        // GameObject.Find returns only active objects, so this relies on the story screen being
        // active; otherwise it throws.
        GameObject btn = GameObject.Find(btnName).transform.FindChild("Normal").gameObject;
        // Only a button with an enabled collider is acted on; otherwise neither the show-and-hide
        // toggle nor the level brief is triggered.
        if (btn.GetComponent<BoxCollider>().enabled)
        {
            btn.GetComponent<SRC_ShowAndHide>().OnClick();
            btn.GetComponent<SRC_LevelBrief>().OnPress();
        }
    }

    void Start()
    {
        exitGameBtn.SetActive(true);

        // The flag is read and then zeroed, so the jump back into story mode happens on one menu
        // load only and the next load takes the normal branch.
        fromTally = PlayerPrefs.GetInt("FromTally");
        PlayerPrefs.SetInt("FromTally", 0);

        if (fromTally == 1)
        {
            NGUITools.SetActive(mainMenu, false);
            NGUITools.SetActive(storyMode, true);
            NGUITools.SetActive(charSelection, false);
            NGUITools.SetActive(endlessMode, false);
            NGUITools.SetActive(rangerHQ, false);
            NGUITools.SetActive(store, false);
            NGUITools.SetActive(configuration, false);
            NGUITools.SetActive(facebook, false);

            // The matching level button is clicked half a second later by ClickButtonDelayed.
            StartCoroutine(ClickButtonDelayed());
        }
        else
        {
            //if it is the first time the player plays show the character selection
            if (SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime == false)
            {
                NGUITools.SetActive(mainMenu, false);
                NGUITools.SetActive(charSelection, true);
            }
            else
            {
                NGUITools.SetActive(mainMenu, true);
                NGUITools.SetActive(charSelection, false);
                ftue = true;
            }

            // Save and Flush run here only on this branch; the story-return branch relies on the
            // single Save further down.
            SaveGameManager.Instance.Save();
            SaveGameManager.Instance.Flush();

            NGUITools.SetActive(storyMode, false);
            NGUITools.SetActive(endlessMode, false);
            NGUITools.SetActive(rangerHQ, false);
            NGUITools.SetActive(store, false);
            NGUITools.SetActive(configuration, false);
            NGUITools.SetActive(facebook, false);
        }

        // Runs on both branches, so name, rank, panels and marathon buttons are set whichever
        // screen opened.
        UpdateRangerInfo();

        SaveGameManager.Instance.Save();
        SaveGameManager.Instance.PlayerSlot.Dump();

        UpdateStoreDiscountCountLabel(m_StoreDiscountNotification);

        // The library must be initialized before GetBook is asked for the SoundFX book.
        CookeryLibrary.Instance.Initialize();
        m_SoundFXCookeryBook = CookeryLibrary.Instance.GetBook("SoundFX");

        if (m_SoundFXCookeryBook == null)
        {
            Debug.LogWarning("SoundFX Cookerybook is missing on the menu!");
        }

        // The date-time request starts first. CheckDailyFeatures then waits DateTimeManager's
        // CheckDateTimeOut seconds before running its checks.
        StartCoroutine(DateTimeManager.Instance.InitializeRequestForDateTime());

        StartCoroutine(CheckDailyFeatures());

		MenuMusic.Instance.PlayMusic();

        // The tutorial is checked before the flag below is set. A returning player whose flag was
        // still off therefore gets the tutorial on a later Start, not this one.
        if (SaveGameManager.Instance.PlayerSlot.IsFTUEStoreEnable == true)
        {
            CheckAndStartFTUEStore();
        }

        if (SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime == true)
        {
            SaveGameManager.Instance.PlayerSlot.IsFTUEStoreEnable = true;
        }
    }

    /// <summary>
    /// After the date-time timeout it refreshes the daily challenge, initializes the daily supplies
    /// and checks them, checks gems in secret levels, and records the last playing date after all
    /// of these.
    /// </summary>
    public IEnumerator CheckDailyFeatures()
    {
        yield return new WaitForSeconds(DateTimeManager.Instance.CheckDateTimeOut);

        DailyChallengesManager.Instance.InitializeDailyChallenge(false);

        MonoSingleton<FreeDailySupplyManager>.Instance.Initialize();
        MonoSingleton<FreeDailySupplyManager>.Instance.CheckForDailySupplies(false);

        SaveGameManager.Instance.CheckForGemInSecretLevels(false);

        SaveGameManager.Instance.UpdateLastPlayingDate();
    }

    public bool IsWaitPopUpShown
    {
        get
        {
            return m_bShowWaitPopUp;
        }
    }

    /// <summary>
    /// Both wait-popup methods do nothing when m_PopUpWaiting is unassigned, which leaves
    /// IsWaitPopUpShown as it was.
    /// </summary>
    public void ShowWaitPopup()
    {
        if (m_PopUpWaiting != null)
        {
            m_bShowWaitPopUp = true;
            m_PopUpWaiting.SetActive(true);
            Debug.Log("ShowWaitPopup showed!");
        }
    }

    public void HideWaitPopup()
    {
        if (m_PopUpWaiting != null)
        {
            m_bShowWaitPopUp = false;
            m_PopUpWaiting.SetActive(false);
            Debug.Log("ShowWaitPopup hidden");
        }
    }

    /// <summary>
    /// Reuses m_PopUpServerDown, showing the server-down text with its title visible.
    /// </summary>
    public void ShowBuyFailPopUp(StorePurchase.PurchaseResult eResult)
    {
        if (m_PopUpServerDown != null)
        {
            m_PopUpServerDown.SetActive(true);

            // Passing true includes inactive children, so a Title hidden earlier by
            // ShowAlreadyBoughtPopUp is found and shown again.
            UILocalize[] labels = m_PopUpServerDown.GetComponentsInChildren<UILocalize>(true);
            foreach (UILocalize label in labels)
            {
                if (label.gameObject.name == "Description")
                {
                    label.key = "PopUp_Title_ServerDown";
                    label.Localize();
                }

                if (label.gameObject.name == "Title")
                {
                    label.gameObject.SetActive(true);
                }
            }
            Debug.Log("ShowBuyFailPopUp displayed: Server is down, retry later!");
        }
    }

    public void ShowAlreadyBoughtPopUp()
    {
        if (m_PopUpServerDown != null)
        {
            m_PopUpServerDown.SetActive(true);

            // Without the true flag only active children are returned, so an inactive Description
            // label would keep its previous text.
            UILocalize[] labels = m_PopUpServerDown.GetComponentsInChildren<UILocalize>();
            foreach (UILocalize label in labels)
            {
                if (label.gameObject.name == "Description")
                {
                    label.key = "StorePack_Already_Bought";
                    label.Localize();
                }

                if (label.gameObject.name == "Title")
                {
                    label.gameObject.SetActive(false);
                }
            }
            Debug.Log("ShowAlreadyBoughtPopUp displayed: You already bought this item");
        }
    }

    /// <summary>
    /// A rank not listed keeps whatever key the label already had, but the label is localized again
    /// either way.
    /// </summary>
    private void SetRankText()
    {
        switch (m_eCurrentRank)
        {
            case ERangerRanks.eRecruit:
                rankLabel.key = "Avatar_Title_Rank_Recluit";
                break;

            case ERangerRanks.eCadet:
                rankLabel.key = "Avatar_Title_Rank_Cadet";
                break;

            case ERangerRanks.eRanger1:
                rankLabel.key = "Avatar_Title_Rank_Ranger1stClass";
                break;

            case ERangerRanks.eSergeant:
                rankLabel.key = "Avatar_Title_Rank_Sergeant";
                break;

            case ERangerRanks.eLieutenant:
                rankLabel.key = "Avatar_Title_Rank_Lieutenant";
                break;

            case ERangerRanks.eCaptain:
                rankLabel.key = "Avatar_Title_Rank_Captain";
                break;

            case ERangerRanks.eColonel:
                rankLabel.key = "Avatar_Title_Rank_Colonel";
                break;

            case ERangerRanks.eGeneral:
                rankLabel.key = "Avatar_Title_Rank_General";
                break;


            case ERangerRanks.ePrimeCommander:
                rankLabel.key = "Avatar_Title_Rank_PrimeCommander";
                break;


            default:
                break;
        }
        rankLabel.Localize();
    }
    /// <summary>
    /// Updates the ranger info.
    /// </summary>
    public void UpdateRangerInfo()
    {
        // Called from Start. It reads the name and rank from the current profile slot, then
        // updates the rank text, panel states and marathon buttons in that order.
        PlayerProfile playerSlot = SaveGameManager.Instance.PlayerSlot;
        m_eCurrentRank = playerSlot.Rank;
        nickNameLabel.text = playerSlot.Name;

        SetRankText();
        CheckMenuOptions();
        CheckMarathonButtons();
    }

    void CheckMarathonButtons()
    {
        if (MarathonLvl1 != null)
        {
            MarathonLvl1.CheckStatus();
        }
        if (MarathonLvl2 != null)
        {
            MarathonLvl2.CheckStatus();
        }
        if (MarathonLvl3 != null)
        {
            MarathonLvl3.CheckStatus();
        }
        if (MarathonLvl4 != null)
        {
            MarathonLvl4.CheckStatus();
        }
        if (MarathonLvl5 != null)
        {
            MarathonLvl5.CheckStatus();
        }
    }

    /// <summary>
    /// Checks all available menu options and chooses to enable or not.
    /// </summary>
    void CheckMenuOptions()
    {
        // Endless mode and Ranger HQ depend on DoesRangerExist, and the store on DoesProfileExist.
        // A panel without a BoxCollider is left untouched, colour included.
        BoxCollider panelCollider = endlessModePanel.GetComponent<BoxCollider>();
        if (SaveGameManager.Instance.DoesRangerExist())
        {
            if (panelCollider)
            {
                panelCollider.enabled = true;
                // UpdateColor gets the same enabled value as the collider, so the button's look
                // matches whether it can be pressed.
                endlessModePanel.GetComponent<UIButton>().UpdateColor(true, true);
            }
        }
        else
        {
            if (panelCollider)
            {
                panelCollider.enabled = false;
                endlessModePanel.GetComponent<UIButton>().UpdateColor(false, true);
            }
        }

        panelCollider = rangerHQPanel.GetComponent<BoxCollider>();
        if (SaveGameManager.Instance.DoesRangerExist())
        {
            if (panelCollider)
            {
                panelCollider.enabled = true;
                rangerHQPanel.GetComponent<UIButton>().UpdateColor(true, true);
            }
        }
        else
        {
            if (panelCollider)
            {
                panelCollider.enabled = false;
                rangerHQPanel.GetComponent<UIButton>().UpdateColor(false, true);
            }
        }

        panelCollider = storePanel.GetComponent<BoxCollider>();
        if (SaveGameManager.Instance.DoesProfileExist())
        {
            if (panelCollider)
            {
                panelCollider.enabled = true;
                storePanel.GetComponent<UIButton>().UpdateColor(true, true);
            }
        }
        else
        {
            if (panelCollider)
            {
                panelCollider.enabled = false;
                storePanel.GetComponent<UIButton>().UpdateColor(false, true);
            }
        }
    }

    private void UpdateStoreDiscountCountLabel(GameObject notification)
    {
        // Sums discounted items across five store categories. For example, two consumables and one
        // upgrade on discount give 3, which is shown on the badge.
        int countAll = MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(EStoreElementType.Consumable);
        countAll += MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(EStoreElementType.Upgrade);
        countAll += MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(EStoreElementType.Premium);
        countAll += MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(EStoreElementType.Unlock);
        countAll += MonoSingleton<StoreManager>.Instance.GetItemsOnDiscount(EStoreElementType.GemsPack);

        if (notification != null)
        {
            if (countAll > 0)
            {
                NGUITools.SetActive(notification, true);
                UILabel discountLabel = notification.GetComponentInChildren<UILabel>();

                if (discountLabel != null)
                {
                    discountLabel.text = countAll.ToString();
                }
                else
                {
                    // With no child label to show the count, the badge is hidden even when the
                    // count is positive.
                    NGUITools.SetActive(notification, false);

                }
            }
            else
            {
                NGUITools.SetActive(notification, false);
            }
        }
    }

    #region ftue store
    /// <summary>
    /// After half a second it opens the store by calling OnClick on a main-menu button of type
    /// Store. If several exist the last one found is used; with none, nothing happens.
    /// </summary>
    public IEnumerator StartFTUEStore()
    {
        yield return new WaitForSeconds(0.5f);

        // FindObjectsOfType returns only active objects, so the store button must be active when
        // the wait ends.
        UIMainMenuButton[] buttons = FindObjectsOfType(typeof(UIMainMenuButton)) as UIMainMenuButton[];

        GameObject storeBtn = null;

        foreach (UIMainMenuButton button in buttons)
        {
            if (button.m_eType == UIMainMenuButton.EType.Store)
            {
                storeBtn = button.gameObject;
            }
        }

        if (storeBtn != null)
        {
            storeBtn.GetComponent<UIMainMenuButton>().OnClick();
        }
    }

    private void CheckAndStartFTUEStore()
    {
        if (MonoSingleton<StoreManager>.Instance.IsStoreAvailable)
        {
            // A missing key reads as eNoFTUE, which falls to the default case and starts nothing.
            m_eStoreFTUE = (EFTUEStoreType)PlayerPrefs.GetInt("FTUEStore", (int)EFTUEStoreType.eNoFTUE);

            switch (m_eStoreFTUE)
            {
                // Step 1 starts only when the player can afford a credit magnet; otherwise the
                // step is marked done, the key reset to eNoFTUE and the profile saved, so it is not
                // offered again. A missing consumable leaves everything unchanged.
                case EFTUEStoreType.eFTUEStore1:
                    Consumable consumable = MonoSingleton<StoreManager>.Instance.GetConsumable(Consumable.EType.CreditMagnet);

                    if (consumable != null)
                    {
                        if (consumable.CreditPrice <= SaveGameManager.Instance.PlayerSlot.CreditsAmount)
                        {
                            StartCoroutine(StartFTUEStore());
                        }
                        else
                        {
                            SaveGameManager.Instance.PlayerSlot.IsFTUEStore1Done = true;
                            m_eStoreFTUE = EFTUEStoreType.eNoFTUE;
                            PlayerPrefs.SetInt("FTUEStore", (int)EFTUEStoreType.eNoFTUE);
                            SaveGameManager.Instance.Save();
                            SaveGameManager.Instance.Flush();
                        }
                    }
                    break;

                // Step 2 works like step 1, but it prices the magnet-boost upgrade at its next
                // level and marks IsFTUEStore2Done when credits fall short.
                case EFTUEStoreType.eFTUEStore2:
                    Upgrade upgrade = MonoSingleton<StoreManager>.Instance.GetUpgrade(Upgrade.EType.MagnetBoost);

                    if (upgrade != null)
                    {
                        if (upgrade.GetCreditPrice(upgrade.NextLevel) <= SaveGameManager.Instance.PlayerSlot.CreditsAmount)
                        {
                            StartCoroutine(StartFTUEStore());
                        }
                        else
                        {
                            SaveGameManager.Instance.PlayerSlot.IsFTUEStore2Done = true;
                            m_eStoreFTUE = EFTUEStoreType.eNoFTUE;
                            PlayerPrefs.SetInt("FTUEStore", (int)EFTUEStoreType.eNoFTUE);
                            SaveGameManager.Instance.Save();
                            SaveGameManager.Instance.Flush();
                        }
                    }
                    break;

                default: break;
            }
        }
    }
    #endregion
}
