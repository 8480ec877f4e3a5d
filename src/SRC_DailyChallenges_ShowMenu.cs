/*
 * Writes the localized daily challenge text and its value to beat into the label. In the main menu
 * this happens until the new-challenge message is marked displayed, and elsewhere on every OnGUI
 * call.
 */
using UnityEngine;

public class SRC_DailyChallenges_ShowMenu : MonoBehaviour {
	public UILabel dailyChallenge;
	public bool mainMenu;

	void OnGUI(){
		if (mainMenu){
			// Marking the message displayed and saving makes later OnGUI calls skip this block.
			// The key is built from the type number, so 2 gives DailyChallenges_02.
			if (!DailyChallengesManager.Instance.IsNewDailyChallengeMessageDisplayed()){
				//showing a new challenge in main menu
				EDailyChallengeType type = DailyChallengesManager.Instance.TodayChallengeType;
				int value = (int) SaveGameManager.Instance.PlayerSlot.GetDailyChallengeValueToBeat(type);
				dailyChallenge.text = string.Format(Localization.Localize("DailyChallenges_0" + (int) type), value);
				SaveGameManager.Instance.PlayerSlot.SetNewDailyChallengeMessageDisplayed(true);
				SaveGameManager.Instance.Save();
			}
		}else{
			//showing ongoing challenge
			EDailyChallengeType type = DailyChallengesManager.Instance.TodayChallengeType;
			int value = (int) SaveGameManager.Instance.PlayerSlot.GetDailyChallengeValueToBeat(type);
			dailyChallenge.text = string.Format(Localization.Localize("DailyChallenges_0" + (int) type), value);
		}
	}
}
