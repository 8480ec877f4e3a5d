using UnityEngine;

/// <summary>
/// This script is used in tally screen
/// </summary>
public class SRC_ContinueNextLevel : MonoBehaviour {
    //go to next level (back to main menu actually...)
	void OnClick(){
		// Saved at once so SCR_Loading in the next scene reads FromTally as 1 and goes to "menu".
		PlayerPrefs.SetInt("FromTally",1);
        PlayerPrefs.Save();
		Application.LoadLevel("loading");
	}
}
