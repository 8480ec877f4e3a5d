using UnityEngine;

public class SRC_DailyChallengeClicked : MonoBehaviour {
	public SRC_DailyChallengeClicked ()
	{
	}

	void OnClick(){
	}
}
