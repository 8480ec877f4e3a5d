using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The in-run shop under the level's "UI Root/Store", built as the menu's store is, with its own wait and
		/// server-down popups. The inventory's Store Button shows it in place of the inventory and turns the Inventory
		/// button off; its Back returns to the inventory, whose credits label shows the balance.
		/// </summary>
		static void BuildLevelShop(GameObject uiRoot, GameObject inventoryPanel, GameObject inventoryButton, GameObject storeButton)
		{
			GameObject serverDown, waiting;
			ShopPopUps(uiRoot, out serverDown, out waiting);
			GameObject store = Hidden("Store", uiRoot);
			HudInGameShop shop = BuildShop<HudInGameShop>(store, waiting, serverDown);
			Add<SRC_PlayerBalance>(Label("Credits", inventoryPanel).gameObject).m_Currency = SRC_PlayerBalance.ECurrency.Credits;
			ShopSwitch(storeButton, store, inventoryPanel, inventoryButton, SRC_Buttons.Action.Disable);
			ShopSwitch(shop.m_BackButton, inventoryPanel, store, inventoryButton, SRC_Buttons.Action.Enable);
		}

		static void ShopSwitch(GameObject button, GameObject show, GameObject hide, GameObject inventoryButton, SRC_Buttons.Action eAction)
		{
			ShowHide(button, show, hide);
			SRC_Buttons buttons = Add<SRC_Buttons>(button);
			buttons.colliders = new Collider[] { inventoryButton.GetComponent<BoxCollider>() };
			buttons.action = eAction;
		}
	}
}
