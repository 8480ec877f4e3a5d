/*
 * Career button on the main menu. It pulses and glows while the last level played is the first
 * level. On click it opens level selection if a ranger profile exists, or the profile-creation
 * screen if not, and hides the main menu in both cases.
 */
using UnityEngine;

public class SRC_RangerProfile : MonoBehaviour {

	public GameObject CreateRanger;
	public GameObject LevelSelection;
	public GameObject MainMenu;
	public GameObject glow;

	/// <summary>
	/// The tween and glow are set only here, so a later change to LastLevelPlayed is not reflected
	/// while this object lives.
	/// </summary>
	void Start(){
		if(SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter1Level1){
			GetComponent<TweenScale>().enabled = true;
			glow.SetActive(true);
		}
		else
		{
			GetComponent<TweenScale>().enabled = false;
			glow.SetActive(false);
		}
	} 
	void OnClick()
	{
		if ( SaveGameManager.Instance.DoesRangerExist() )
		{
			NGUITools.SetActive( LevelSelection, true);

			// To update the information regarding the Ranger Profile in the button.
			MonoSingleton<SRC_LevelSelRotate>.Instance.ShowLevels();

      MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuStoryModeOnClickAudio );
		}
		else
		{
      MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuDefaultOnClickAudio );

			NGUITools.SetActive(CreateRanger,true);
		}	

		NGUITools.SetActive(MainMenu,false);

	  if ( RalletecMobileAnalyticsManager.getInstance() != null )
      RalletecMobileAnalyticsManager.getInstance().SendEvent ("Main_Menu", "Career");
	}
}
