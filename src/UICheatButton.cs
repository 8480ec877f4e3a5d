/*
 * Debug button that sends one cheat or language switch to the cheats manager according to its
 * type, then refreshes the main menu's ranger info. It turns its own object off in Start, so it
 * can only be clicked after something turns it back on.
 */
using UnityEngine;

public class UICheatButton : MonoBehaviour 
{
	public EType m_Type = EType.eGodMode;
	
	public enum EType
	{
		eGodMode,
		eUnlockLevels,
		eResetAchievements,
		eDeleteProfile,
		
		// LANGUAGES
		eLanguageSpanish,
		eLanguageFrench,
		eLanguageGerman,
		eLanguageItalian,
		eLanguageEnglish
	}
	
	private void Start()
	{
		// Runs once the object first becomes active, so the button is hidden as soon as it starts.
		gameObject.SetActive(false);
	}
	
	public void OnClick()
	{
		switch(m_Type)
		{
			case EType.eGodMode:
				MonoSingleton<CheatsManager>.Instance.GodMode();
				break;
			case EType.eUnlockLevels:
				MonoSingleton<CheatsManager>.Instance.LevelsCheat();
				break;
			case EType.eResetAchievements:
				MonoSingleton<CheatsManager>.Instance.ResetAchievements();
				break;
			case EType.eDeleteProfile:
				MonoSingleton<CheatsManager>.Instance.DeleteProfile();
				break;
				
			// LANGUAGES
			case EType.eLanguageSpanish:
				MonoSingleton<CheatsManager>.Instance.LanguageSpanish();
				break;
			case EType.eLanguageFrench:
				MonoSingleton<CheatsManager>.Instance.LanguageFrench();
				break;
			case EType.eLanguageGerman:
				MonoSingleton<CheatsManager>.Instance.LanguageGerman();
				break;
			case EType.eLanguageItalian:
				MonoSingleton<CheatsManager>.Instance.LanguageItalian();
				break;
			case EType.eLanguageEnglish:
				MonoSingleton<CheatsManager>.Instance.LanguageEnglish();
				break;
		}
		
		// Runs after the switch for every type, so the ranger info shown on the menu reflects the
		// cheat or language just applied.
		MonoSingleton<SRC_MainMenu>.Instance.UpdateRangerInfo();
	}
}
