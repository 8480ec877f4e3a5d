using System;
using UnityEngine;
using PlayHaven;

public sealed class UIButtonManager
{
    private static readonly UIButtonManager s_Instance = new UIButtonManager();
    // public static var for read-only access
    public static UIButtonManager Instance { get { return s_Instance; } }

	private bool m_bGuiBossBattleActivated;
	private bool m_bGuiTutorialsActivated;
	private bool m_bGuiHudActivated;
	
	private UIButtonManager()
	{
		
	}
	
	public void OnClick( EUIButtonFunctions function, string param )
	{
        if (MonoSingleton<SRC_MainMenu>.Instance != null)
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);
		
		switch ( function )
		{
		case EUIButtonFunctions.LoadLevel:{
			// Always update the coins, distance and total play time
			if (MonoSingleton<Player>.Instance != null &&
				MonoSingleton<GameLogic>.Instance != null )
			{
				PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
				
				profile.CreditsAmount		+= MonoSingleton<PlayerProgressionManager>.Instance.PickedCoins;
				profile.TotalCreditsCollected	+= MonoSingleton<PlayerProgressionManager>.Instance.PickedCoins;
				profile.TotalDistance 		+= MonoSingleton<PlayerProgressionManager>.Instance.Distance; 
				profile.TotalTimePlayed 	+= Time.timeSinceLevelLoad;
				
				DailyChallengesManager.Instance.ResetChallenge(EDailyChallengeType.KillNumberOfEnemy);
				DailyChallengesManager.Instance.ResetChallenge(EDailyChallengeType.RunNumberofMeters);
				DailyChallengesManager.Instance.ResetChallenge(EDailyChallengeType.RunDistanceWithoutCollectingCredits);
				

				MonoSingleton<GameLogic>.Instance.SavePlayerProfile();
				
                if (MonoSingleton<GameLogic>.Instance.Paused)
                {
                    AudioListener.volume = MonoSingleton<GameLogic>.Instance.GlobalVolume;
		            Debug.Log("USER IS ENDING A LEVEL BY PRESSING MAIN MENU .... When PAUSED ");
		            MonoSingleton<TaskToDoManager>.Instance.SaveData();
				}
			}
			
			LoadLevel(param);
		break;
		}
		case EUIButtonFunctions.LoadLevelWithoutLoading:{
			
			LoadLevelWithoutLoading(param);
		break;
		}
		case EUIButtonFunctions.Resume:{
			Resume(param);
			break;
		}
		case EUIButtonFunctions.Pause:
            if (MonoSingleton<PlayerHealth>.Instance != null && MonoSingleton<PlayerHealth>.Instance.Health > 0)
			{
				Pause(param);
			}
			break;
		case EUIButtonFunctions.Quit:
			#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
				Application.Quit();
			#else
				Application.Quit();
			#endif
			break;
		case EUIButtonFunctions.PlayHaven:
			RunPlayHaven(param);
			break;
		case EUIButtonFunctions.Close:{
			Close(param);
			break;
		}
		case EUIButtonFunctions.UseSecondChance:{
			SecondChance(true);
			break;
		}
		case EUIButtonFunctions.CancelSecondChance:
			SecondChance(false);
			break;
		case EUIButtonFunctions.SaveFlush:
			SaveFlush();
			break;
        case EUIButtonFunctions.StorePopUpPurchaseOk:
            PlayerPrefs.SetInt("NoGemsMarathonGUI", 0);
            Close(param);
            if (MonoSingleton<SRC_PopUpPurchase>.Instance != null && MonoSingleton<SRC_PopUpPurchase>.Instance.MsgType == SRC_PopUpPurchase.EType.OutOfGems)
            {
                HudShopsManager.Instance.SwitchToPanel(EStoreElementType.GemsPack);
            }
            break;
        case EUIButtonFunctions.CancelFTUEStore:
            if (MonoSingleton<SRC_PopUpTallyFTUEStore>.Instance != null)
            {
                MonoSingleton<SRC_PopUpTallyFTUEStore>.Instance.TutorialCanceled();
            }
            break;
        case EUIButtonFunctions.AcceptFTUEStore:
            if (MonoSingleton<SRC_PopUpTallyFTUEStore>.Instance != null)
            {
                MonoSingleton<SRC_PopUpTallyFTUEStore>.Instance.TutorialAccepted();
            }
            break;
		}
	}
	
    public void SaveFlush()
    {
        if (SaveGameManager.Instance != null)
        {
            SaveGameManager.Instance.Save();
            SaveGameManager.Instance.Flush();
        }
    }
        
	public void LoadLevel( string param )
	{
		Time.timeScale = 1.0f;
		 
		if ( param.Length != 0 )
		{
			PlayerPrefs.SetString( "CurrentScene", param );		
		}
		
		Application.LoadLevel("loading" );
	}
	
	public void LoadLevelWithoutLoading( string param )
	{
		if ( param.Length != 0 )
		{
			Application.LoadLevel(param);
		}
	}
	
	private void Resume( string param )
	{
		NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiPause, false);
		NGUITools.SetActive(MonoSingleton<HudManager>.Instance.countdown, true);
		
		MonoSingleton<SRC_HUDCountdown>.Instance.CountdownAnim();
		
		if (MonoSingleton<HudManager>.Instance.guiBossBattle != null)
		{
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiBossBattle, m_bGuiBossBattleActivated);
		}
		
		if (MonoSingleton<HudManager>.Instance.guiTutorials != null)
		{
			MonoSingleton<HudManager>.Instance.guiTutorials.SetActive(m_bGuiTutorialsActivated);
		}
		
		if (MonoSingleton<HudManager>.Instance.guiHud != null)
		{
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiHud, m_bGuiHudActivated);
		}
		
		Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
		if(player)
		{
			if(player.m_playerStates.IsInState("Run"))
				player.PlayFootStepAudio();
			
			if((player.m_playerStates.IsInState("Freefall") || player.m_playerStates.IsInState("FreeFall_Damage") || player.m_playerStates.IsInState("FreeFall_Dead")))
				player.PlayFreeFallAudio();
			
			if(player.m_playerStates.IsInState("ZipLine"))
				player.PlayZipLineAudio();
		}
		if (MonoSingleton<RadarActivator>.Instance != null)
		{
			MonoSingleton<RadarActivator>.Instance.UnHideRadarPanel();
			if (MonoSingleton<RadarActivator>.Instance.isRadarActive)
				MonoSingleton<RadarActivator>.Instance.UnHideRadar();
		}
	}
	
	private void Pause( string param )
	{
		m_bGuiBossBattleActivated = false;
		m_bGuiTutorialsActivated = false;
		m_bGuiHudActivated = false;
		
		// Only leave the boss battle in pause
		if (MonoSingleton<HudManager>.Instance.guiBossBattle != null)
		{
			m_bGuiBossBattleActivated = MonoSingleton<HudManager>.Instance.guiBossBattle.activeInHierarchy;
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiBossBattle, false);
		}
		
		if (MonoSingleton<HudManager>.Instance.guiTutorials != null)
		{
			m_bGuiTutorialsActivated = MonoSingleton<HudManager>.Instance.guiTutorials.activeInHierarchy;
			MonoSingleton<HudManager>.Instance.guiTutorials.SetActive(false);
		}
		
		if (MonoSingleton<HudManager>.Instance.guiHud != null)
		{
			m_bGuiHudActivated = MonoSingleton<HudManager>.Instance.guiHud.activeInHierarchy;
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiHud, false);
		}
		
		NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiPause, true);
		
		Time.timeScale = 0.0f;
		MonoSingleton<GameLogic>.Instance.Paused = true;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		if (MonoSingleton<GameLogic>.Instance != null)
		{
			AudioListener.volume = 0.0f;
		}
		
		Player player = MonoSingleton<Player>.Instance;
		if(player)
		{
			if(player.m_playerStates.IsInState("Run"))
				player.StopFootStepAudio();
			
			if((player.m_playerStates.IsInState("Freefall") || player.m_playerStates.IsInState("FreeFall_Damage") || player.m_playerStates.IsInState("FreeFall_Dead")))
				player.StopFreeFallAudio();
			
			if(player.m_playerStates.IsInState("ZipLine"))
				player.StopZipLineAudio();
		}
	
		if (MonoSingleton<RadarActivator>.Instance != null)
		{
			MonoSingleton<RadarActivator>.Instance.HideRadarPanel();
			if (MonoSingleton<RadarActivator>.Instance.isRadarActive)
				MonoSingleton<RadarActivator>.Instance.HideRadar();
		}
	}
	
	private void Close( string param )
	{
		GameObject go = GameObject.Find( param );
		go.SetActive ( false );
		
		if (param.Equals("PopUp Unlock Levels") && RalletecMobileAnalyticsManager.getInstance())
		{
			int currentChapter, currentMission;
			AnalyticsHelper.SetChapterAndMission(out currentChapter, out currentMission);
			
			if (currentChapter != -1 && currentMission != -1 && currentChapter == 99)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Play_Chapter", "M_Chapter_" + currentMission +"_Unlock_No", null, null, null);
		}
		
        if (PlayerPrefs.GetInt("NoGemsMarathonGUI") == 1 && param.Equals("PopUp Purchase"))
        {
			MonoSingleton<MenusGOHelper>.Instance.CurrentMenu.SetActive(true);
			MonoSingleton<MenusGOHelper>.Instance.PreviousMenu.SetActive(false);
            PlayerPrefs.SetInt("NoGemsMarathonGUI", 0);
        }
	}
	
	private void RunPlayHaven( string param )
	{	
		if( PlayHavenManager.instance )
		{
			PlayHavenManager.instance.ContentRequest( param, true );
		}
	}
	
	private void SecondChance( bool bUseIt )
	{
		string strAnalytics = string.Empty;
		
		NGUITools.SetActive(MonoSingleton<HudManager>.Instance.guiSecondChance, false);
		
		if ( bUseIt )
		{
			MonoSingleton<GameLogic>.Instance.SecondChanceResult = GameLogic.ESecondChanceResult.Used;
			strAnalytics = "Yes";		
		}
		else
		{
			MonoSingleton<GameLogic>.Instance.SecondChanceResult = GameLogic.ESecondChanceResult.Canceled;
			strAnalytics = "No";
		}
	}
}
