using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menu's store under "UI Root/Store"; the wait and server-down popups and the main menu's Store button
		/// are the main menu's (Boot.cs).
		/// </summary>
		static partial void BuildStoreMenu(MenuParts parts)
		{
			HudShop shop = BuildShop<HudShop>(parts.MainMenu.store, parts.MainMenu.m_PopUpWaiting, parts.MainMenu.m_PopUpServerDown);
			ShowHide(shop.m_BackButton, parts.MainMenu.mainMenu, parts.MainMenu.store);
		}

		/// <summary>
		/// A shop on its object: its four panels and tabs, an element (and a locked copy where the refresh has one) for
		/// each item of the catalogue, the item and purchase popups, balance, error label, badges and Back button.
		/// </summary>
		static T BuildShop<T>(GameObject store, GameObject waiting, GameObject failed) where T : HudShop
		{
			T shop = Add<T>(store);
			shop.Consumables_Panel = Add<UIDraggablePanel>(Obj("Consumables", store));
			shop.Upgrades_Panel = Add<UIDraggablePanel>(Obj("Upgrades", store));
			shop.Premiums_Panel = Add<UIDraggablePanel>(Obj("Premiums", store));
			shop.GemsPack_Panel = Add<UIDraggablePanel>(Obj("GemsPacks", store));
			GameObject[] panels = { shop.Consumables_Panel.gameObject, shop.Upgrades_Panel.gameObject, shop.Premiums_Panel.gameObject, shop.GemsPack_Panel.gameObject };

			GameObject itemPopUp = Hidden("PopUp Item", store);
			UILocalize[] info = { Loc("Title", itemPopUp), Loc("Description", itemPopUp) };
			Add<SRC_StoreItemClose>(Button("Close", itemPopUp)).HidePopUp = itemPopUp;
			// The popup's background is as tall as the description's lines.
			SRC_SpriteMatchTextLenght fit = Add<SRC_SpriteMatchTextLenght>(itemPopUp);
			fit.textToMatch = info[1].GetComponent<UILabel>();
			fit.textToMatch.transform.localScale = new Vector3(24f, 24f, 1f);
			fit.slicedTexture = Add<UISprite>(Obj("Background", itemPopUp));
			fit.yOffset = 40f;

			List<GameObject>[] cards = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
			foreach (Consumable.EType eType in Enum.GetValues(typeof(Consumable.EType)))
			{
				StoreElement(panels[0], cards[0], info, EStoreElementType.Consumable, eType, false, 0);
				StoreElement(panels[0], cards[0], info, EStoreElementType.Consumable, eType, true, 0);
			}
			foreach (Upgrade.EType eType in Enum.GetValues(typeof(Upgrade.EType)))
			{
				StoreElement(panels[1], cards[1], info, EStoreElementType.Upgrade, eType, false, 5);
				StoreElement(panels[1], cards[1], info, EStoreElementType.Upgrade, eType, true, 5);
			}
			foreach (Unlock.EType eType in Enum.GetValues(typeof(Unlock.EType)))
			{
				StoreElement(panels[2], cards[2], info, EStoreElementType.Unlock, eType, false, 1);
			}
			foreach (Premium.EType eType in Enum.GetValues(typeof(Premium.EType)))
			{
				StoreElement(panels[2], cards[2], info, EStoreElementType.Premium, eType, false, 1);
			}
			foreach (GemsPack.EType eType in Enum.GetValues(typeof(GemsPack.EType)))
			{
				StoreElement(panels[3], cards[3], info, EStoreElementType.GemsPack, eType, false, 0);
			}

			GameObject tabs = Obj("Tabs", store);
			EStoreElementType[] tabTypes = { EStoreElementType.Consumable, EStoreElementType.Upgrade, EStoreElementType.Premium, EStoreElementType.GemsPack };
			GameObject[] badges = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject tab = Button(panels[i].name, tabs);
				Add<UIShopCategoryButton>(tab).m_Type = tabTypes[i];
				// HudShop.SwitchToPanel shows a tab's panel through its SRC_ShowAndHide; a tap runs the tab's own script too.
				SRC_ShowAndHide showAndHide = Add<SRC_ShowAndHide>(tab);
				showAndHide.ShowItems = new GameObject[] { panels[i] };
				showAndHide.HideItems = Array.FindAll(panels, p => p != panels[i]);
				SRC_StoreTabs storeTabs = Add<SRC_StoreTabs>(tab);
				storeTabs.ShowPanel1 = panels[i];
				storeTabs.HidePanel1 = showAndHide.HideItems[0];
				storeTabs.HidePanel2 = showAndHide.HideItems[1];
				storeTabs.HidePanel3 = showAndHide.HideItems[2];
				Add<SRC_StoreReset>(tab).items = cards[i].ToArray();
				badges[i] = Obj("Discounts", tab);
				Label("Label", badges[i], "0");
			}
			shop.m_ConsumableDiscountsAmount = badges[0];
			shop.m_UpgradesDiscountsAmount = badges[1];
			shop.m_PremiumDiscountsAmount = badges[2];
			shop.m_GemsPackDiscountsAmount = badges[3];

			GameObject balance = Obj("Balance", store);
			shop.Credits_Amount_Label = Label("Credits", balance);
			Add<SRC_PlayerBalance>(shop.Credits_Amount_Label.gameObject).m_Currency = SRC_PlayerBalance.ECurrency.Credits;
			shop.Jewels_Amount_Label = Label("Gems", balance);
			Add<SRC_PlayerBalance>(shop.Jewels_Amount_Label.gameObject).m_Currency = SRC_PlayerBalance.ECurrency.Jewels;
			shop.labelStoreError = Label("Error", store);

			shop.m_BackButton = Button("Back", store);

			GameObject purchase = Hidden("PopUp Purchase", store);
			shop.m_PopUpPurchase = Add<SRC_PopUpPurchase>(purchase);
			shop.m_PopUpPurchase.m_Text = Label("Text", purchase);
			Click("OK", purchase, EUIButtonFunctions.StorePopUpPurchaseOk, purchase.name);
			shop.m_PopUpPurchase.m_CancelButton = Click("Cancel", purchase, EUIButtonFunctions.Close, purchase.name);

			shop.popupWaiting = waiting;
			shop.popupFailed = failed;
			return shop;
		}

		/// <summary>
		/// The server-down and wait popups a shop shows over its scene; the wait popup's spinner turns on real time, paused or not.
		/// </summary>
		static void ShopPopUps(GameObject root, out GameObject serverDown, out GameObject waiting)
		{
			serverDown = PopUp("PopUp ServerDown", root);
			Loc("Title", serverDown, "PopUp_Title_Error");
			Loc("Description", serverDown, "PopUp_Title_ServerDown");
			waiting = PopUp("PopUp Waiting", root);
			Loc("Description", waiting, "PopUp_Waiting");
			SCR_RotateLoop spinner = Add<SCR_RotateLoop>(Obj("Spinner", waiting));
			spinner.z_angle = -1;
			spinner.speed = 360;
		}

		/// <summary>
		/// One shop element, in a row along its panel: quantity, level pips, its buy buttons with price labels, the
		/// background with the discount badge, the card that flips and the item popup's opener.
		/// </summary>
		static void StoreElement(GameObject panel, List<GameObject> cards, UILocalize[] info, EStoreElementType eType, object oItem, bool bLocked, int iPips)
		{
			GameObject go = Obj(oItem + (bLocked ? " Locked" : ""), panel);
			go.transform.localPosition = new Vector3(250f * cards.Count, 0f, 0f);
			UIShopElement element = Add<UIShopElement>(go);
			element.m_Type = eType;
			element.m_LockedGUI = bLocked;
			if (oItem is Consumable.EType) element.m_ConsumableType = (Consumable.EType)oItem;
			if (oItem is Upgrade.EType) element.m_UpgradeType = (Upgrade.EType)oItem;
			if (oItem is Unlock.EType) element.m_UnlockType = (Unlock.EType)oItem;
			if (oItem is Premium.EType) element.m_PremiumType = (Premium.EType)oItem;
			if (oItem is GemsPack.EType) element.m_GemsPackType = (GemsPack.EType)oItem;
			element.m_Quantity = Label("Quantity", go);
			element.m_UpgradeLevel = new GameObject[iPips];
			for (int i = 0; i < iPips; i++)
			{
				element.m_UpgradeLevel[i] = Hidden("Level" + (i + 1), go);
			}

			if (eType == EStoreElementType.GemsPack)
			{
				element.m_MoneyPriceLabel = Label("Price", BuyButton(go, "Buy", UIShopButton.EType.BuyWithMoney));
				element.m_DescriptionText = Label("Description", go);
				element.m_LocalizerKey = "StorePack_Description";
			}
			else
			{
				element.m_CreditsPriceLabel = Label("Price", BuyButton(go, "Credits", UIShopButton.EType.BuyWithCredits));
				element.m_JewelsPriceLabel = Label("Price", BuyButton(go, "Gems", UIShopButton.EType.BuyWithJewels));
			}

			element.m_Button = Obj("Background", go);
			UIShopElementBackground background = Add<UIShopElementBackground>(element.m_Button);
			Add<UISprite>(Obj("Sprite", element.m_Button));
			background.m_Discount = Add<UISprite>(Obj("Discount", element.m_Button));
			background.m_DiscountLabel = Label("Label", background.m_Discount.gameObject);

			// A tap on the element opens the item popup, flips its card and centres its panel on it; HudShop's refresh
			// finds the flip on the element.
			Add<BoxCollider>(go);
			SRC_StoreItem opener = Add<SRC_StoreItem>(go);
			opener.ShowPopUp = info[0].transform.parent.gameObject;
			opener.localTitle = info[0];
			opener.localDesc = info[1];
			Add<SRC_CenterOnObject>(go).dragPanel = panel.GetComponent<UIDraggablePanel>();

			GameObject card = Obj("Card", go);
			SRC_FlipItemStore flip = Add<SRC_FlipItemStore>(go);
			flip.shopElementScript = element;
			flip.timeFlip = 1.0f;
			flip.item = Obj("Item", card);
			flip.itemHide = Obj("Front", flip.item);
			flip.itemShow = Hidden("Back", flip.item);
			flip.discountShow = Hidden("OnDiscount", card);
			flip.discountHide = Obj("NoDiscount", card);
			cards.Add(go);
		}

		static GameObject BuyButton(GameObject element, string strName, UIShopButton.EType eType)
		{
			GameObject go = Button(strName, element);
			Add<UIButton>(go);
			Add<UIShopButton>(go).m_Type = eType;
			return go;
		}
	}
}
