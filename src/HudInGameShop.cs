/// <summary>
/// The shop opened during a run: the menu shop's behaviour on the in-game HUD.
/// </summary>
public class HudInGameShop : HudShop
{
	/// <summary>
	/// The scene's shop when it is the in-game one, else null.
	/// </summary>
	public static new HudInGameShop Instance
	{
		get
		{
			return HudShop.Instance as HudInGameShop;
		}
	}

	/// <summary>
	/// Shown from the inventory's Store Button, it opens through the shops manager, as the menu's Store button opens the menu shop.
	/// </summary>
	void OnEnable()
	{
		HudShopsManager.Instance.Initialize(HudShopsManager.EShopType.HudInGameShop);
	}

	/// <summary>
	/// Back to the inventory: its amounts show what was bought.
	/// </summary>
	void OnDisable()
	{
		if (MonoSingleton<PlayerConsumablesManager>.Instance != null)
		{
			MonoSingleton<PlayerConsumablesManager>.Instance.PopulateInventoryHUD();
		}
	}
}
