using UnityEngine;
using System;

/// <summary>
/// This manager is resposible for the initialization and mofestation of different types of shops.
/// </summary>
public class HudShopsManager : MonoBehaviour
{
    /// <summary>
    /// Different types of shops
    /// </summary>
    public enum EShopType
    {
        None,
        HudMenuShop,    //Shop from main menu
        HudInGameShop    //Shop from heads up display
    }

    /// <summary>
    /// Type of current shop
    /// </summary>
    private EShopType m_CurrentType;

    #region Instance Variables
    //instance
    private static HudShopsManager m_Instance = null;
    public static HudShopsManager Instance
    {
        get
        {
            // Looks up an existing manager in the scene first; a new GameObject is created only
            // when none is found, so callers never get null.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(HudShopsManager)) as HudShopsManager;
                if (m_Instance == null)
                {
                    // The created object has no other components and no scene reference, so it
                    // exists only to host this manager.
                    GameObject mngrGameObject = new GameObject("HudShopsManager");
                    mngrGameObject.AddComponent<HudShopsManager>();
                    m_Instance = mngrGameObject.GetComponent<HudShopsManager>();
                }
            }

            return HudShopsManager.m_Instance;
        }
    }
    #endregion

    public EShopType CurrentShop
    {
        get {return m_CurrentType;}
        set { m_CurrentType = value; }
    }

    /// <summary>
    /// monoBehavior.Awake and Instance Handling
    /// </summary>
    void Awake()
    {
        // instance handeling
        if (m_Instance == null)
        {
            // Only the first instance becomes the singleton; later copies run no OnAwake, are not
            // marked DontDestroyOnLoad and stay in place.
            m_Instance = this;
            m_Instance.OnAwake();
        }
    }

    private void OnAwake()
    {
        m_CurrentType = EShopType.None;
        // Survives scene loads, so m_CurrentType can name a shop whose scene has since been
        // unloaded.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A common function used to call every shop's own initialize function.
    /// </summary>
    /// <param name="type">What type of shop we are initializing?</param>
    public void Initialize(EShopType type)
    {
        // The type is stored before dispatch, so later calls route to this shop even when type is
        // None and nothing is initialized.
        m_CurrentType = type;
        switch (type)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.Initialize();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.Initialize();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A common function used to call every shop's own update function.
    /// </summary>
    public void UpdateElements()
    {
        // When neither shop singleton exists, routing falls back to None so the switch below calls
        // no shop at all.
        if (HudShop.Instance == null && HudInGameShop.Instance == null)
        {
            m_CurrentType = EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.UpdateElements();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.UpdateElements();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A common function used to call every shop's own refresh function.
    /// </summary>
    public void Refresh()
    {
        if (HudShop.Instance == null && HudInGameShop.Instance == null)
        {
            m_CurrentType = EShopType.None;
        }
        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.Refresh();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.Refresh();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// A common function used to switch panel between categories in every shop
    /// </summary>
    /// <param name="eType">The type of the page need to be showed</param>
    public void SwitchToPanel(EStoreElementType eType)
    {
        // Unlike the other routing methods, this one does not reset to None when both shops are
        // absent, so it relies on the stored type alone.
        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.SwitchToPanel(eType);
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.SwitchToPanel(eType);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A common function called when the buy button was pressed.
    /// </summary>
    /// <param name="button">The UIShopButton reference in game scene</param>
    /// <param name="element">The UIShopElement need to be build from this information</param>
    public void OnBuyButtonClick(UIShopButton button, UIShopElement element)
    {
        // Also skips the both-shops-absent check and dispatches on the stored type as is.
        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.OnBuyButtonClick(button, element);
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.OnBuyButtonClick(button, element);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A common function to show popup when player try to buy something but didn't have enough gem
    /// </summary>
    public void ShowCantBuyPopUp(UIShopButton button, UIShopElement element)
    {
        if (HudShop.Instance == null && HudInGameShop.Instance == null)
        {
            m_CurrentType = EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.ShowCantBuyPopUp(button, element);
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.ShowCantBuyPopUp(button, element);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A common function to update the gem balance in the shop
    /// </summary>
    public void UpdateBalance()
    {
        if (HudShop.Instance==null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.UpdateBalance();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.UpdateBalance();
                break;
            default:
                break;
        }
    }

    #region PopUp related functions
    /// <summary>
    /// Wether currently the 'waiting' popup is shown
    /// </summary>
    /// <returns>true if the popup is shown</returns>
    public bool IsWaitPopUpShown()
    {
        if (HudShop.Instance == null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        // With no active shop this reports false, so callers treat a missing shop as having no
        // wait popup.
        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                return HudShop.Instance.IsWaitPopUpShown;
            case EShopType.HudInGameShop:
                return HudInGameShop.Instance.IsWaitPopUpShown;
            default:
                return false;
        }
    }

    /// <summary>
    /// A function to hide the 'waiting' popup from shop
    /// </summary>
    public void HideWaitPopup()
    {
        if (HudShop.Instance == null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.HideWaitPopup();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.HideWaitPopup();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// A function to show the 'waiting' popup from shop
    /// </summary>
    public void ShowWaitPopup()
    {
        if (HudShop.Instance == null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.ShowWaitPopup();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.ShowWaitPopup();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A function to show the 'you have already bought that' popup from shop
    /// </summary>
    public void ShowAlreadyBoughtPopUp()
    {
        if (HudShop.Instance == null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.ShowAlreadyBoughtPopUp();
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.ShowAlreadyBoughtPopUp();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A function to show the 'your purchase could not be processed' popup from shop
    /// </summary>
    /// <param name="eResult">The result of the failed purchase</param>
    public void ShowBuyFailPopUp(StorePurchase.PurchaseResult eResult)
    {
        if (HudShop.Instance == null && HudInGameShop.Instance==null)
        {
            m_CurrentType=EShopType.None;
        }

        switch (m_CurrentType)
        {
            case EShopType.HudMenuShop:
                HudShop.Instance.ShowBuyFailPopUp(eResult);
                break;
            case EShopType.HudInGameShop:
                HudInGameShop.Instance.ShowBuyFailPopUp(eResult);
                break;
            default:
                break;
        }
    }
    #endregion
}
