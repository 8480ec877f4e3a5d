using UnityEngine;

/// <summary>
/// the in game language selection panel
/// </summary>
public class SRC_ChangeLanguage : MonoBehaviour {
	public UILabel lang;				//language label
	public UIPopupList popup;			//language popup list UI
	public SwitchFont switchFont;		//font switching script
    bool firstCall = true;

    void OnClick()
    {
       
    }

	void Start(){
		lang.text = Localization.instance.currentLanguage;
		popup.selection = Localization.instance.currentLanguage;
		// Handler is added in Start, after the popup selection is set, so the initial assignment
		// does not go through OnSelectionChange.
		popup.onSelectionChange += OnSelectionChange;
	}

    /// <summary>
    /// When a selection is made in a popuplist, then change language and save it locally
    /// </summary>
    /// <param name="selectedItemName">the selection</param>
	void OnSelectionChange(string selectedItemName){
		Localization.instance.currentLanguage = selectedItemName;
		// Stored under "Language" so the choice stays across sessions.
		PlayerPrefs.SetString("Language", selectedItemName);
		popup.selection = selectedItemName;
		switchFont.ChangeFont();
	}
}
