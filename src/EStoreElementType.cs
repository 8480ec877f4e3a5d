/// <summary>
/// The store sections that StoreManager.GetItemsOnDiscount switches on, one case each.
/// </summary>
public enum EStoreElementType
{
	Consumable,
	Upgrade,
	Unlock,
	Premium,
	GemsPack,
};
