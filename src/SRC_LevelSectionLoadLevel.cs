/*
 * Loads a level when this button is clicked, picking the scene from the static selectedChapter and
 * this button's level. Chapters 1 to 5 each map levels 1 to 3 to ordinary scenes. Level 4 in each
 * chapter is a bonus scene that opens only when the matching NaviBand unlock amount is above zero.
 * Otherwise ShowBuyPopUp fills in the purchase pop-up and shows it instead. Every loading branch
 * plays the menu audio recipe, then records LastLevelPlayed, then asks UIButtonManager to load. An
 * analytics event follows, whether or not a scene loaded.
 */
using UnityEngine;

public class SRC_LevelSectionLoadLevel : MonoBehaviour {
	/// <summary>
	/// This button's position within its chapter. Only 1 to 4 match a branch; any other value loads
	/// nothing but still saves the chapter and may send analytics.
	/// </summary>
	public int level;
	/// <summary>
	/// Static, so all buttons share one value, and SRC_LevelBrief reads the same field. Its default
	/// of 0 matches no branch and also skips the analytics event.
	/// </summary>
	public static int selectedChapter;
	
	/// <summary>
	/// The pop-up shown for a locked bonus level. It may be null; ShowBuyPopUp checks it before
	/// each use.
	/// </summary>
	public SRC_PopUpMarathonUnlocked m_BuyPopUp;
	
	void OnClick()
	{
		bool isSecret = false;
		
		// The chapter is saved before any branch runs, so it is stored even when the click ends at
		// the buy pop-up or matches no level.
		PlayerPrefs.SetInt("SelectedChapter", selectedChapter);

		// These ifs are not chained with else, but each tests a different chapter and level pair,
		// so at most one branch runs per click.
		if (selectedChapter == 1 && level == 1)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter1Level1;
			UIButtonManager.Instance.LoadLevel("NovaPrime_Ranger_L1");   
		}
		if (selectedChapter == 1 && level == 2)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter1Level2;
			UIButtonManager.Instance.LoadLevel("NovaPrime_Ranger_L2");   
		}
		if (selectedChapter == 1 && level == 3)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter1Level3;
			UIButtonManager.Instance.LoadLevel("NovaPrime_Ranger_L3");   
		}
		// Bonus gate: the level opens only when the unlock amount is above 0. At 0, no audio
		// plays, LastLevelPlayed stays as it was and the buy pop-up opens.
		if (selectedChapter == 1 && level == 4)
		{
			//SET TRUE IN ANY LEVEL THAT IS A SECRET LEVEL
			if(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(Unlock.EType.NaviBandLvl1) > 0)
			{  
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
				isSecret = true;
				SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter1Level4;
				UIButtonManager.Instance.LoadLevel("NovaPrime_Ranger_LBonus1");   
			}
			else
			{
				ShowBuyPopUp(Unlock.EType.NaviBandLvl1);
			}			 
		}

		// Chapter 2 uses the same pattern with the City scenes.
		if (selectedChapter == 2 && level == 1)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter2Level1;
			UIButtonManager.Instance.LoadLevel("NovaPrime_City_L1");   
		}
		if (selectedChapter == 2 && level == 2)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter2Level2;
			UIButtonManager.Instance.LoadLevel("NovaPrime_City_L2");   
		}
		if (selectedChapter == 2 && level == 3)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter2Level3;
			UIButtonManager.Instance.LoadLevel("NovaPrime_City_L3");   
		}
		// The chapter 2 bonus uses the same gate, checked against NaviBandLvl2.
		if (selectedChapter == 2 && level == 4)
		{			
			//SET TRUE IN ANY LEVEL THAT IS A SECRET LEVEL
			if(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(Unlock.EType.NaviBandLvl2) > 0)
			{  
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
				isSecret = true;
				SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter2Level4;
				UIButtonManager.Instance.LoadLevel("NovaPrime_City_LBonus1");   
			}
			else
			{
				ShowBuyPopUp(Unlock.EType.NaviBandLvl2);
			}			 
		}
		if (selectedChapter == 3 && level == 1)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter3Level1;
			UIButtonManager.Instance.LoadLevel("Nova_Tangredi_L1");   
		}
		if (selectedChapter == 3 && level == 2)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter3Level2;
			UIButtonManager.Instance.LoadLevel("Nova_Tangredi_L2");   
		}
		if (selectedChapter == 3 && level == 3)
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter3Level3;
			UIButtonManager.Instance.LoadLevel("Nova_Tangredi_L3");   
		}
		// The chapter 3 bonus is gated on NaviBandLvl3.
		if (selectedChapter == 3 && level == 4)
		{
			//SET TRUE IN ANY LEVEL THAT IS A SECRET LEVEL
			if(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(Unlock.EType.NaviBandLvl3) > 0)
			{  
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
				isSecret = true;
				SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter3Level4;
				UIButtonManager.Instance.LoadLevel("Nova_Tangredi_LBonus1");   
			}
			else
			{
				ShowBuyPopUp(Unlock.EType.NaviBandLvl3);
			}			 
		}
		if (selectedChapter == 4 && level == 1) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter4Level1; 

			UIButtonManager.Instance.LoadLevel("Iphitos_Wildland_L1");   
		}
		if (selectedChapter == 4 && level == 2) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter4Level2; 

			UIButtonManager.Instance.LoadLevel("Iphitos_Wildland_L2");   
		}
		if (selectedChapter == 4 && level == 3) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter4Level3; 

			UIButtonManager.Instance.LoadLevel("Iphitos_Wildland_L3");   
		}
		// The chapter 4 bonus is gated on NaviBandLvl4.
		if (selectedChapter == 4 && level == 4) //Iphitos
		{
			//SET TRUE IN ANY LEVEL THAT IS A SECRET LEVEL
			if(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(Unlock.EType.NaviBandLvl4) > 0)
			{  
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
				isSecret = true;
				SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter4Level4;
				UIButtonManager.Instance.LoadLevel("Iphitos_Wildland_LBonus1");   
			}
			else
			{
				ShowBuyPopUp(Unlock.EType.NaviBandLvl4);
			}			 
		}
		if (selectedChapter == 5 && level == 1) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter5Level1;
			UIButtonManager.Instance.LoadLevel("Iphitos_lab_L1");   
		}
		if (selectedChapter == 5 && level == 2) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter5Level2;
			UIButtonManager.Instance.LoadLevel("Iphitos_lab_L2");   
		}
		if (selectedChapter == 5 && level == 3) //Iphitos
		{  
			MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
			SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter5Level3;
			UIButtonManager.Instance.LoadLevel("Iphitos_lab_L3");   
		}
		// The chapter 5 bonus is gated on NaviBandLvl5.
		if (selectedChapter == 5 && level == 4) //Iphitos
		{   
			//SET TRUE IN ANY LEVEL THAT IS A SECRET LEVEL
			if(SaveGameManager.Instance.PlayerSlot.GetUnlockAmount(Unlock.EType.NaviBandLvl5) > 0)
			{  
				MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe( Recipe.ERecipeName.eMenuPlayLevelAudio );
				isSecret = true;
				SaveGameManager.Instance.PlayerSlot.LastLevelPlayed = ELevels.eChapter5Level4;
				UIButtonManager.Instance.LoadLevel("Iphitos_lab_LBonus1");   
			}
			else
			{
				ShowBuyPopUp(Unlock.EType.NaviBandLvl5);
			}			 
		}
		
		// This runs after every branch, including when the buy pop-up opened instead of a level.
		// Chapter 3 and level 2 give the label "C_3_Mission_2". It is skipped when selectedChapter
		// is 0 or getInstance gives nothing.
		if(RalletecMobileAnalyticsManager.getInstance() && selectedChapter != 0)
		{						
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Level_Play", "C_" + selectedChapter.ToString() + "_Mission_" + level, null, null, null);
		}
	}
	
	/// <summary>
	/// Fills in the buy pop-up for a locked bonus level: its prices, which buy buttons are usable,
	/// its title and its caller, then shows it and sets which menus count as current and previous.
	/// </summary>
	private void ShowBuyPopUp(Unlock.EType eUnlockType)
	{
		// This method is called when the user tries to select a hidden level
		// We need to prompt the user to unlock the level		
		
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;			
		
		// Only the five NaviBand cases set a title ID; any other unlock type leaves it empty.
		string ChapterNameID = string.Empty;
		
		switch(eUnlockType)
		{
		case Unlock.EType.NaviBandLvl1:
			ChapterNameID = "StoreItem_Unlo_NaviBandLvl1_Title";
			break;
		case Unlock.EType.NaviBandLvl2:
			ChapterNameID = "StoreItem_Unlo_NaviBandLvl2_Title";
			break;
		case Unlock.EType.NaviBandLvl3:
			ChapterNameID = "StoreItem_Unlo_NaviBandLvl3_Title";
			break;
		case Unlock.EType.NaviBandLvl4:
			ChapterNameID = "StoreItem_Unlo_NaviBandLvl4_Title";
			break;
		case Unlock.EType.NaviBandLvl5:
			ChapterNameID = "StoreItem_Unlo_NaviBandLvl5_Title";
			break;
		
		}
		
		// We need to get the cost of the Unlock item first
		Unlock Item = MonoSingleton<StoreManager>.Instance.GetUnlock(eUnlockType);
		// Real prices are shown only when the store has the unlock and the pop-up is assigned. In
		// any other case the fallback below runs.
		if(Item != null && m_BuyPopUp != null)
		{
			m_BuyPopUp.SetJewelsPriceLabel(Item.JewelPrice);
			m_BuyPopUp.SetCreditsPriceLabel(Item.CreditPrice);
			m_BuyPopUp.StoryCallerButton = this;
			
			// Set the buy buttons state depending on what the player can afford
			bool canBuyJewels = false;
			bool canBuyCredits = false;
			// A price of 0 means that currency is not offered, so its button stays off. Example:
			// JewelPrice 50 with 40 jewels gives false; with 60 jewels it gives true.
			if(Item.JewelPrice > 0 && Item.JewelPrice <= profile.JewelsAmount)
			{
				canBuyJewels = true;
			}
			// Credits follow the same rule, checked on their own, so both buttons can be on at
			// once.
			if(Item.CreditPrice > 0 && Item.CreditPrice <= profile.CreditsAmount)
			{
				canBuyCredits = true;
			}
			m_BuyPopUp.EnableBuyButton(canBuyJewels, canBuyCredits);
		}
		else
		{
			// When the store has no such item, the pop-up still opens, with both prices at 0 and
			// both buttons off. When the pop-up is null, nothing is shown and no warning is
			// logged.
			if(m_BuyPopUp != null)
			{
				m_BuyPopUp.SetJewelsPriceLabel(0);
				m_BuyPopUp.SetCreditsPriceLabel(0);
				m_BuyPopUp.EnableBuyButton(false, false);
				m_BuyPopUp.StoryCallerButton = this;
				Debug.LogWarning("SecretLevel:" + eUnlockType + "item not present in the Store or PopUp is null");
			}
		}
		// The title and showing the pop-up are shared by both branches above. That is why they
		// come after the if/else.
		if(m_BuyPopUp != null)
		{
			m_BuyPopUp.SetChapterTitle(ChapterNameID);
			m_BuyPopUp.gameObject.SetActive(true);
		}
		// The menus are switched even when the pop-up is null: the story mode menu becomes current
		// and the store menu becomes previous.
		if(MonoSingleton<MenusGOHelper>.Instance!= null)
		{
			MonoSingleton<MenusGOHelper>.Instance.CurrentMenu = MonoSingleton<MenusGOHelper>.Instance.StoryModeMenu;
			MonoSingleton<MenusGOHelper>.Instance.PreviousMenu = MonoSingleton<MenusGOHelper>.Instance.StoreMenu;
		}
	}
}
