using UnityEngine;

/// <summary>
/// A shop tab. SRC_ShowAndHide on the same object shows its panel; this refreshes the open shop so
/// the panel's elements show the current profile.
/// </summary>
public class UIShopCategoryButton : MonoBehaviour
{
	public EStoreElementType m_Type = EStoreElementType.Consumable;

	public void OnClick()
	{
		HudShopsManager.Instance.Refresh();
	}
}
