/*
 * Pop-up for the first-time store tutorial that offers the player credits equal to one item's
 * store price. Start reads the variant set through FTUEType, takes that item's price, and fills
 * the coin label and the localized description. TutorialAccepted grants the same cached amount,
 * records the variant in PlayerPrefs and returns to the menu. TutorialCanceled only hides the
 * pop-up and re-enables the HUD buttons. FTUEType must be set before Start runs, because the price
 * is read only there.
 */
using UnityEngine;

public class SRC_PopUpTallyFTUEStore : MonoSingleton<SRC_PopUpTallyFTUEStore>
{
    public UILabel m_CoinsQuantityLabel;
    public UILocalize m_DescriptionLabel;
    public string m_FTUE1_DescriptionLocalizerKey;
    public string m_FTUE2_DescriptionLocalizerKey;

   

    /// <summary>
    /// Selects whose price Start reads. Any value other than the two handled cases leaves the
    /// amount at zero and the labels untouched.
    /// </summary>
    EFTUEStoreType m_eFTUEType;
    public EFTUEStoreType FTUEType
    {
        get { return m_eFTUEType; }
        set { m_eFTUEType = value; }
    }

    /// <summary>
    /// Cached in Start so the label shown and the credits granted on accept are the same number.
    /// </summary>
    float m_fCreditsToAdd;


    // Use this for initialization
    void Start()
    {
        Debug.Log("gtrkjbrkjbgrktb**************************************");

        switch (m_eFTUEType)
	    {
	        case EFTUEStoreType.eFTUEStore1:
	            {
                    Consumable cons = MonoSingleton<StoreManager>.Instance.GetConsumable(Consumable.EType.CreditMagnet);
                    m_fCreditsToAdd = cons.CreditPrice;
                    m_CoinsQuantityLabel.text = m_fCreditsToAdd.ToString();
                    m_DescriptionLabel.key = m_FTUE1_DescriptionLocalizerKey;

                    m_DescriptionLabel.Localize();
	                break;
	            }

                case EFTUEStoreType.eFTUEStore2:
	            {

                    Upgrade up = MonoSingleton<StoreManager>.Instance.GetUpgrade(Upgrade.EType.MagnetBoost);
                    // Priced at the level the player would buy next, not the level already owned.
                    m_fCreditsToAdd = up.GetCreditPrice(up.NextLevel);
                    m_CoinsQuantityLabel.text = m_fCreditsToAdd.ToString();
                    m_DescriptionLabel.key = m_FTUE2_DescriptionLocalizerKey;

                    m_DescriptionLabel.Localize();
	                break;
	            }
	    }



        
        
    }

    /// <summary>
    /// Hides the pop-up without granting credits or setting the first-time flag.
    /// </summary>
    public void TutorialCanceled()
    {
        gameObject.SetActive(false);

        // Show all buttons in HUD (close to puase)
        MonoSingleton<TallyHudManager>.Instance.EnableAllButtons(true);
    }

    public void TutorialAccepted()
    {
        SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime = true;
        
        gameObject.SetActive(false);
        SendAnalytics();

        // Added after the pop-up is hidden; the analytics event below reports the new total.
        SaveGameManager.Instance.PlayerSlot.CreditsAmount += m_fCreditsToAdd;

        // FTUE Credits annadidos. Asi sabemos que tipo de FTUE es la proxima vez que se haga un save
        PlayerPrefs.SetInt("FTUEStore", (int)m_eFTUEType);

        if  (RalletecMobileAnalyticsManager.getInstance() != null)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent ("FTUE_Credit_Popup", "Accept", "Coins", m_fCreditsToAdd.ToString(), SaveGameManager.Instance.PlayerSlot.CreditsAmount.ToString());
        }


        UIButtonManager.Instance.OnClick(EUIButtonFunctions.LoadLevel, "menu");
    }

    void SendAnalytics()
    {
    }
}
