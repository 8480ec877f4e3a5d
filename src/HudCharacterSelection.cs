using UnityEngine;

/// <summary>
/// The ranger creation screen: the sex buttons choose, accept creates the ranger and returns to
/// the main menu.
/// </summary>
public class HudCharacterSelection : MonoSingleton<HudCharacterSelection>
{
	public string m_strRangerName = "Ranger";

	private ERangerSex m_eSelectedSex = ERangerSex.eNone;

	/// <summary>
	/// Accept does nothing until a sex has been chosen.
	/// </summary>
	public void OnElementClick(UICharacterSelectionElement element)
	{
		switch (element.m_Type)
		{
			case UICharacterSelectionElement.EType.MaleSex:
				m_eSelectedSex = ERangerSex.eMale;
				break;
			case UICharacterSelectionElement.EType.FemaleSex:
				m_eSelectedSex = ERangerSex.eFemale;
				break;
			case UICharacterSelectionElement.EType.AcceptButton:
				if (m_eSelectedSex != ERangerSex.eNone)
				{
					CreateRanger();
				}
				break;
		}
	}

	private void CreateRanger()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		profile.Sex = m_eSelectedSex;
		profile.Name = m_strRangerName;
		profile.Rank = ERangerRanks.eRecruit;
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();

		SRC_MainMenu mainMenu = MonoSingleton<SRC_MainMenu>.Instance;
		NGUITools.SetActive(mainMenu.charSelection, false);
		NGUITools.SetActive(mainMenu.mainMenu, true);
		mainMenu.UpdateRangerInfo();
	}
}
