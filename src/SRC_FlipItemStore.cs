using UnityEngine;
using System.Collections;
using com.sellaria;

/// <summary>
/// The flip over animation of each shop items(price and discoverd price/
/// </summary>
public class SRC_FlipItemStore : MonoBehaviour {
	public GameObject item;							//the texture object
	public float timeFlip;							//flip speed
	public GameObject itemShow;						//the image which players see after mouse click(price icon)
	public GameObject itemHide;						//the image which players see before clicked(number of gems)
	public UIShopElement shopElementScript;			//the store elements in every page
	public GameObject discountShow;					//icon on discount
	public GameObject discountHide;					//icon not on discount
	private bool m_bHasDiscount;					//wether item on discoubnt

	IEnumerator OnClick(){
        if (!InputManager.Instance.IsInputDisabled) 
		{
			// The lock lasts half the flip plus 0.25s; timeFlip 1 gives 0.75s.
			float fTimer = (timeFlip/2f)+0.25f;

            // Disable input until the flip has completed
            InputManager.Instance.DisableInput(fTimer);

            // With no shop element, the discount flag keeps the value from the previous click.
            if(shopElementScript!=null)
			{
                m_bHasDiscount = false;
				switch(shopElementScript.m_Type)
				{
					case EStoreElementType.Consumable:
						m_bHasDiscount = StoreManager.Instance.GetConsumable(shopElementScript.m_ConsumableType).OnDiscount;
						break;
					case EStoreElementType.Upgrade:
						Upgrade pUpgrade = StoreManager.Instance.GetUpgrade(shopElementScript.m_UpgradeType);
						// Reads the discount for the next upgrade level, the one that would be
						// bought.
						if(pUpgrade != null){m_bHasDiscount = pUpgrade.GetOnDiscount(pUpgrade.NextLevel);}
						break;
					case EStoreElementType.Premium:
						m_bHasDiscount = StoreManager.Instance.GetPremium(shopElementScript.m_PremiumType).OnDiscount;
						break;
					case EStoreElementType.Unlock:
						m_bHasDiscount = StoreManager.Instance.GetUnlock(shopElementScript.m_UnlockType).OnDiscount;
						break;
					case EStoreElementType.GemsPack:
						GemsPack pGemPack = StoreManager.Instance.GetGemsPack(shopElementScript.m_GemsPackType);
						if(pGemPack != null){m_bHasDiscount = pGemPack.OnDiscount;}
						break;

					default:
						break;
				}
			}
				
			if(HudShopsManager.Instance.CurrentShop == HudShopsManager.EShopType.HudMenuShop)
			{
				SRC_MainMenu.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
				iTween.RotateAdd(item, iTween.Hash("y", 180, "time", timeFlip, "easetype", "linear", "ignoretimescale", true));
				// In the menu shop the faces are swapped halfway through the turn, when the item
				// is edge-on.
				yield return new WaitForSeconds(timeFlip/2f);

				NGUITools.SetActive(itemShow, true);
				NGUITools.SetActive(itemHide, false);
				if (m_bHasDiscount)
				{
					if(discountShow){NGUITools.SetActive(discountShow, true);}
					if(discountHide){NGUITools.SetActive(discountHide, false);}
				}
			}
			else if(HudShopsManager.Instance.CurrentShop == HudShopsManager.EShopType.HudInGameShop)
			{
				// The in-game shop swaps faces at once, without waiting for the turn.
				iTween.RotateAdd(item, iTween.Hash("y", 180, "time", timeFlip, "easetype", "linear", "ignoretimescale", true));
				NGUITools.SetActive(itemShow, true);
				NGUITools.SetActive(itemHide, false);
				if (m_bHasDiscount)
				{
					if(discountShow){NGUITools.SetActive(discountShow, true);}
					if(discountHide){NGUITools.SetActive(discountHide, false);}
				}
			}
		}
	}

	/// <summary>
	/// reset the flip animation state
	/// </summary>
	public void ResetRotation(){
		item.transform.localRotation = Quaternion.identity;
		NGUITools.SetActive(itemHide, true);
        NGUITools.SetActive(itemShow, false);

		// The discount icons go back to their unflipped state, as the faces do.
		if (m_bHasDiscount)
		{
			if(discountShow){NGUITools.SetActive(discountShow, false);}
			if(discountHide){NGUITools.SetActive(discountHide, true);}
		}
	}
}
