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
}
