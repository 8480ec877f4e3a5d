/*
 * Main menu button whose type decides what a click does. Endless mode picks a level and loads it
 * through UIButtonManager. Ranger HQ, store and game center swap the visible panels using
 * ShowItems and HideItems. The store shows a server-down popup when it is not available. Awake
 * shows the main menu interstitial once the ad script reports it is initialized.
 */
using UnityEngine;

public class UIMainMenuButton : MonoBehaviour
{
	public EType m_eType = EType.StoryMode;
	public GameObject m_playHavenAd;
	public GameObject[] ShowItems;
	public GameObject[] HideItems;
	public enum EType
	{
		StoryMode = 0,
		EndlessMode,
		RangerHQ,
		Store,
		GameCenter,
	}
	
	// Use this for initialization
	void Awake () 
	{
		if (CharBoostScripts.m_initialized)
			ChartBoostAndroid.showInterstitial("main_menu");
	}
	
	public void OnClick( )
	{
		switch( m_eType )
		{
		case EType.EndlessMode:
			if (RalletecMobileAnalyticsManager.getInstance())
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Marathon_Play", "Chapter_1", null, null, null);
				
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
			
			// This default level is replaced only on devices where DeviceInfo.IsSD() returns true.
			string strLevel = "Endless_AllEnv";
			
			if (DeviceInfo.IsSD())
			{
				// Integer Random.Range leaves out its upper bound, so the result is 0 to 4 and
				// each case below can be picked; for example 3 gives Iphitos_Wildlands.
				int iLevelSelection = Random.Range(0, 5);
				
				switch(iLevelSelection)
				{
					case 0:
						strLevel = "Nova Prime_Ranger_T";
						break;
					case 1:
						strLevel = "Nova Prime_City";
						break;
					case 2:
						strLevel = "Nova Prime_Tangredi_J";
						break;
					case 3:
						strLevel = "Iphitos_Wildlands";
						break;
					case 4:
						strLevel = "Iphitos_Research_Facility";
						break;
				}
			}
			
			// This is set before the LoadLevel call, and that handler in UIButtonManager saves the
			// profile when Player and GameLogic instances exist.
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eMarathonChapter1;
			
			// Through the manager, time scale is reset, the level name is stored under
			// CurrentScene, and the loading scene is opened instead of the level itself.
			UIButtonManager.Instance.OnClick(EUIButtonFunctions.LoadLevel, strLevel);
		break;
		case EType.RangerHQ:{
	
			ShowAndHideElements();	
			
			if (RalletecMobileAnalyticsManager.getInstance())
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Main_Menu", "Ranger_HQ", null, null, null);
		
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
			
			MonoSingleton<HudRangerHQ>.Instance.UpdateRangerInfo();
			
		break;
		}
		case EType.Store:
			// Panels change only when the store is available. Otherwise nothing is hidden, and
			// only the server-down popup is shown, if one is assigned.
			if (MonoSingleton<StoreManager>.Instance.IsStoreAvailable)
			{
				ShowAndHideElements();	
				
				if (RalletecMobileAnalyticsManager.getInstance())
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Main_Menu", "Supplies", null, null, null);
				
				if(m_playHavenAd)
					m_playHavenAd.SendMessage("RequestPlayHavenContent");
				
				if (CharBoostScripts.m_initialized)
					ChartBoostAndroid.showInterstitial("store");
				
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
				HudShopsManager.Instance.Initialize(HudShopsManager.EShopType.HudMenuShop);
			}
			else
			{
				
				if (MonoSingleton<SRC_MainMenu>.Instance.m_PopUpServerDown != null)
				{
    				MonoSingleton<SRC_MainMenu>.Instance.m_PopUpServerDown.SetActive(true);
				}
			}
		break;
		case EType.GameCenter:
            ShowAndHideElements();	
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
			break;
		}
	}
	
	/// <summary>
	/// Only logs whether authentication succeeded.
	/// </summary>
	void ProcessAuthentication (bool success)
	{
		if (success) 
		{
			Debug.Log ("MainMenu::ProcessAuthentication> authenticated");
		} 
		else 
		{
			Debug.Log ("MainMenu::ProcessAuthentication> fail");
		}
	}

	/// <summary>
	/// ShowItems are all shown before HideItems are hidden, so an object in both lists ends up
	/// hidden.
	/// </summary>
	void ShowAndHideElements()
	{
		for(int i = 0; i < ShowItems.Length; i++)
		{
			NGUITools.SetActive(ShowItems[i], true);	
		}
		for(int i = 0; i < HideItems.Length; i++)
		{
			NGUITools.SetActive(HideItems[i], false);	
		}			
	}
}
