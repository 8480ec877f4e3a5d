/*
 * Receives the button's click message but takes no action on it.
 */
using UnityEngine;

public class SRC_DailyChallengeClicked : MonoBehaviour {
	void OnClick(){
	}
}
