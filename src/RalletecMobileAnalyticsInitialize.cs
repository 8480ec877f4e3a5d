/*
 * On start, initializes the analytics manager from the bundle version, the Google Play game id and
 * the device Android id, then reports one launch event.
 */
using UnityEngine;

public class RalletecMobileAnalyticsInitialize : MonoBehaviour
{
	public string m_GooglePlayGameId;
	public string m_AmazonGameId;
	public string m_iOSGameId;

	void Start() 
	{
		// With an empty Google Play id nothing is initialized or sent; the Amazon and iOS ids are
		// not read here.
		if (!string.IsNullOrEmpty(m_GooglePlayGameId))
		{
			string bundleVersion = PlatformInformation.GetBundleVersion();
			string currentAndroidId = DeviceUtility.DeviceUtilityManager.GetDeviceAndroidId();

			RalletecMobileAnalyticsManager.Initialize(bundleVersion, m_GooglePlayGameId, currentAndroidId);

			// A slot not yet flagged as a returning user reports firstLaunch, otherwise
			// Game_Launch.
			if (!SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent ("firstLaunch", "firstLaunch", null , null, null);
			}else{
				RalletecMobileAnalyticsManager.getInstance().SendEvent ("Game_Launch", "Game_Launch", null , null, null );
			}
				
		}
	}
	
	void Update () 
	{
	}
}
