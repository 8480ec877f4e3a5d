/*
 * On click, plays the logo and text rank-up animations forward and shows the items with their
 * pop-up played forward. A coroutine reverses the items animation two seconds later and hides the
 * items one second after that.
 */
using UnityEngine;
using System.Collections;

public class SRC_TallyRankUp : MonoBehaviour
{
	public Animation logoRankUp;
    public Animation blackTextRankUp;
    public Animation itemsRankUp;

  void OnClick() {

		ActiveAnimation.Play(logoRankUp, "Tally_RankUp_Logo", AnimationOrTween.Direction.Forward);
		ActiveAnimation.Play(blackTextRankUp, "Tally_RankUp", AnimationOrTween.Direction.Forward);
		itemsRankUp.gameObject.SetActive(true);
		ActiveAnimation.Play(itemsRankUp, "PopUp_DailySupplyCrate_Items", AnimationOrTween.Direction.Forward);
    
    // Each click starts its own coroutine, so repeated clicks overlap their hide timings.
    StartCoroutine( HideItems() );
  }

  IEnumerator HideItems() {
  
      yield return new WaitForSeconds (2.0f);
      ActiveAnimation.Play(itemsRankUp, "PopUp_DailySupplyCrate_Items", AnimationOrTween.Direction.Reverse);
      
      yield return new WaitForSeconds (1.0f);

      itemsRankUp.gameObject.SetActive(false);
  }
  
}
