/*
 * When the daily challenge is completed and its message is not yet shown, this writes the
 * challenge text into the label, records the message as shown, moves to the next value to beat,
 * saves and plays the tally box animation.
 */
using UnityEngine;

public class SRC_DailyChallenges_ShowTally : MonoBehaviour {
	public UILabel dailyChallenge;
	public Animation anim;
	bool displayMessage;

	void Start(){
		displayMessage = false;
	}

	void OnGUI(){
		if (!displayMessage){
			PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
			if (profile.IsDailyChallengeCompleted() && !profile.IsDailyChallengeCompletedMessageDisplayed()){
				//challenge completed!
				displayMessage = true;
				EDailyChallengeType type = DailyChallengesManager.Instance.TodayChallengeType;
				// The text is formatted before SetNextValueToBeat, so the label shows the value
				// just beaten.
				int value = (int) SaveGameManager.Instance.PlayerSlot.GetDailyChallengeValueToBeat(type);
				dailyChallenge.text = string.Format(Localization.Localize("DailyChallenges_0" + (int) type), value);
				SaveGameManager.Instance.PlayerSlot.CurrentDailyChallengeCompleted = (int) PlayerProfile.DailyChallengeCompletittionStatus.CompletedMessageisplayed;
				//next challenge
				DailyChallengesManager.Instance.SetNextValueToBeat(type);
				SaveGameManager.Instance.Save();
				ActiveAnimation.Play(anim,"Tally_Box_DailyChallenges",AnimationOrTween.Direction.Forward);
			}
		}

	}
}
