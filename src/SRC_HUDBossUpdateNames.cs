/*
 * Sets the boss name label key from the last level played and shows the player's name. Both are
 * done at Start and whenever the object is enabled.
 */
using UnityEngine;

/// <summary>
/// This script label the player name and boss name sticker during boss battle according to which level the player is playing
/// </summary>
public class SRC_HUDBossUpdateNames : MonoBehaviour {
	public UILocalize bossName;
	public UILabel playerName;

	// Use this for initialization
	void Start () 
	{
		// Each of the five chapter level-3 values selects its own key, and any other level leaves
		// the key as it was.
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter1Level3)
		{
			bossName.key = "BossName_Chapter1";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter2Level3)
		{
			bossName.key = "BossName_Chapter2";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter3Level3)
		{
			bossName.key = "BossName_Chapter3";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter4Level3)
		{
			bossName.key = "BossName_Chapter4";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter5Level3)
		{
			bossName.key = "BossName_Chapter5";
		}
		
		// Localize is called after the key is chosen so the label shows the text for that key.
		bossName.Localize();
		playerName.text = SaveGameManager.Instance.PlayerSlot.Name;
	}
	
	/// <summary>
	/// This repeats Start's work so the names are refreshed each time the object is reactivated,
	/// since Start runs only once per component.
	/// </summary>
	void OnEnable () 
	{
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter1Level3)
		{
			bossName.key = "BossName_Chapter1";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter2Level3)
		{
			bossName.key = "BossName_Chapter2";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter3Level3)
		{
			bossName.key = "BossName_Chapter3";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter4Level3)
		{
			bossName.key = "BossName_Chapter4";
		}
		if (SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter5Level3)
		{
			bossName.key = "BossName_Chapter5";
		}
		
		bossName.Localize();
		playerName.text = SaveGameManager.Instance.PlayerSlot.Name;
	}
	
	void OnDisable(){
	}
}
