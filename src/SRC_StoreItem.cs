/*
 * Store item button that opens the shared details pop-up. It points the pop-up's title and
 * description at localization keys built from this item's UIShopElement type and enum value. Each
 * of the four element types has its own key prefix, and the title and description keys differ only
 * in their suffix. The pop-up is still shown when no UIShopElement is attached, and then its
 * labels keep whatever keys they already had.
 */
using UnityEngine;

public class SRC_StoreItem : MonoBehaviour
{
	public GameObject ShowPopUp;
    public UILocalize localTitle;
    public UILocalize localDesc;
	
	void OnClick()
	{
		NGUITools.SetActive(ShowPopUp,true);
        UIShopElement ele = GetComponent<UIShopElement>();
        if( ele != null ) {
            if( ele.m_Type == EStoreElementType.Consumable ) {
                Consumable.EType consType = ele.m_ConsumableType;
                
                // Consumable Name
                string subCategoryTitle = "StoreItem_Cons_" + consType + "_Title";
                localTitle.key = subCategoryTitle;
                localTitle.Localize();
                
                // Consumable Description
                string subCategoryDescription = "StoreItem_Cons_" + consType + "_Description";
                localDesc.key = subCategoryDescription;
                localDesc.Localize();
            }
            
            // These are separate ifs, but m_Type has one value per click, so at most one branch
            // sets the keys. A type outside these four leaves both labels unchanged.
            if( ele.m_Type == EStoreElementType.Upgrade ) {
                Upgrade.EType upType = ele.m_UpgradeType;
                
                // Upgrade Name
                string subCategoryTitle = "StoreItem_Upgr_" + upType + "_Title";
                localTitle.key = subCategoryTitle;
                localTitle.Localize();
                
                // Upgrade Description
                string subCategoryDescription = "StoreItem_Upgr_" + upType + "_Description";
                localDesc.key = subCategoryDescription;
                localDesc.Localize();
            }
            
            if( ele.m_Type == EStoreElementType.Unlock ) {
                Unlock.EType unlType = ele.m_UnlockType;
                
                // Unlock Name
                string subCategoryTitle = "StoreItem_Unlo_" + unlType + "_Title";
                localTitle.key = subCategoryTitle;
                localTitle.Localize();
                
                // Unlock Description
                string subCategoryDescription = "StoreItem_Unlo_" + unlType + "_Description";
                localDesc.key = subCategoryDescription;
                localDesc.Localize();
            }
            
            if( ele.m_Type == EStoreElementType.Premium ) {
                Premium.EType premType = ele.m_PremiumType;
                
                // Premium Name
                string subCategoryTitle = "StoreItem_Prem_" + premType + "_Title";
                localTitle.key = subCategoryTitle;
                localTitle.Localize();
                
                // Premium Description
                string subCategoryDescription = "StoreItem_Prem_" + premType + "_Description";
                localDesc.key = subCategoryDescription;
                localDesc.Localize();
            }
        }
        else {
            Debug.LogWarning("SRC_StoreItem OnClick() - No UIShopElement script attached!");
        }
	}

	
	
	
	
}
