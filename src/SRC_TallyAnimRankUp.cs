/*
 * One method refreshes the HUD rank text from the saved player rank; the other switches this
 * object's label to a left pivot.
 */
using UnityEngine;

public class SRC_TallyAnimRankUp : MonoBehaviour {

    void AnimUpdateRankText() {
      Debug.Log("UPDATE RANK");
      MonoSingleton<TallyHudManager>.Instance.SetRankText(SaveGameManager.Instance.PlayerSlot.Rank);
    }

    void AnimChangePivot() {
      Debug.Log("CHANGE TEXT PIVOT");
      this.gameObject.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
    }
}
