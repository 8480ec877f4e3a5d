/*
 * Delete-profile button: clears the ranger data, refreshes both displays that show it, clears the
 * first-time flag and reloads the menu scene.
 */
using UnityEngine;

public class SRC_RangerProfileDeleted : MonoBehaviour {

	public UILabel playerName;

	void OnClick()
	{
		SaveGameManager.Instance.ResetRangerInfo();
		
		MonoSingleton<HudRangerHQ>.Instance.UpdateRangerInfo();
		MonoSingleton<SRC_MainMenu>.Instance.UpdateRangerInfo();
		
	if ( RalletecMobileAnalyticsManager.getInstance() != null )
		RalletecMobileAnalyticsManager.getInstance().SendEvent ("Ranger_HQ", "Delete_Profile");
		
		// Restart FTUE!
		SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime = false;
		
		
		Application.LoadLevel ("menu");  
	}	
}
