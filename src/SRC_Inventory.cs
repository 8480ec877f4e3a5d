using UnityEngine;

public class SRC_Inventory : MonoBehaviour {
	
	public GameObject inventory; //Reference to Inventory UI Root GameObject

	//Referecen for Buttons used and Animation Component in the Inventory and Store menues
	public GameObject pauseButton;	
	public GameObject distanceBox;
	public GameObject coinsBox;
	public Animation animInventory;	
	public Animation animStore;

	private bool opened; //Indicates whether the menu is opened / closed
	
	void Awake(){
		//Indicates that inventory is closed at first
		opened = false;
	}

	//This method is called when the Inventory Icon is pressed
	void OnClick(){

		//If the menu is opened when pressed then
		if(opened){			
			//Activate Countdown
			NGUITools.SetActive(MonoSingleton<HudManager>.Instance.countdown, true);
			MonoSingleton<SRC_HUDCountdown>.Instance.CountdownAnim ();

			//Play Close Animations
			inventory.SetActive(false);
			// Cleared here so the next press takes the open branch; the countdown above restores
			// time and volume, not the sounds LoadInventory stopped.
			opened = false;
			pauseButton.SetActive(true);
			distanceBox.SetActive(true);
			animStore.gameObject.SetActive(false);
			
			ActiveAnimation.Play(animInventory, "HUD_But_Inventory", AnimationOrTween.Direction.Reverse);
			ActiveAnimation.Play(animStore, "HUD_But_Store", AnimationOrTween.Direction.Reverse);

			// The sounds LoadInventory stopped start again by the player's state, as
			// UIButtonManager.Resume does.
			Player p = GameObject.FindWithTag("Player").GetComponent<Player>();
			if(p)
			{
				if(p.m_playerStates.IsInState("Run"))
					p.PlayFootStepAudio();
				if(p.m_playerStates.IsInState("Freefall") || p.m_playerStates.IsInState("FreeFall_Damage") || p.m_playerStates.IsInState("FreeFall_Dead"))
					p.PlayFreeFallAudio();
				if(p.m_playerStates.IsInState("ZipLine"))
					p.PlayZipLineAudio();
			}
		}
		//If the menu is closed when pressed then
		else if (MonoSingleton<PlayerHealth>.Instance.Health > 0 && MonoSingleton<Player>.Instance.CanDoActions){

			MonoSingleton<GameLogic>.Instance.Paused = true; 
			
			//Play Open Animations
			inventory.SetActive(true);
			// Runs after the root is activated so the inventory HUD is populated on visible
			// objects.
			LoadInventory();
			// Freezes scaled time while the menus are up; the close branch never restores it
			// directly, so resuming relies on the countdown started there.
			Time.timeScale = 0;
			opened = true;
			pauseButton.SetActive(false);
			distanceBox.SetActive(false);
			animStore.gameObject.SetActive(true);
			
			ActiveAnimation.Play(animInventory, "HUD_But_Inventory", AnimationOrTween.Direction.Forward);
			ActiveAnimation.Play(animStore, "HUD_But_Store", AnimationOrTween.Direction.Forward);
		}
		// Runs on both open and close, so any radar alert text is hidden whenever the button is
		// pressed.
		if(MonoSingleton<RadarActivator>.Instance != null){
			if(MonoSingleton<RadarActivator>.Instance.isRadarActive){
				MonoSingleton<RadarActivator>.Instance._AlertTextObj.SetActive(false);
			}
		}
	}
	
	//This method is called when the inventory or store menu should be updated with the latest consumable items on collection
	void LoadInventory(){
		MonoSingleton<PlayerConsumablesManager>.Instance.PopulateInventoryHUD();
		
		// FindWithTag returns null when no object carries the Player tag, and GetComponent would
		// then throw before the check below.
		Player p = GameObject.FindWithTag("Player").GetComponent<Player>();
		
		if( p )
		{
			if(p.m_playerStates.IsInState("Run"))
			{
				p.StopFootStepAudio();
			}
			if(p.m_playerStates.IsInState("Freefall") || p.m_playerStates.IsInState("FreeFall_Damage") || p.m_playerStates.IsInState("FreeFall_Dead"))
			{
				p.StopFreeFallAudio();
			}
			if(p.m_playerStates.IsInState("ZipLine"))
			{
				p.StopZipLineAudio();			
			}
		}
	}
}
