/*
 * Clicking this object calls LeaderboardRightBtnPress on the FacebookMenuHandler singleton.
 */
using UnityEngine;

public class LeaderboardRightArrowPress : MonoBehaviour {

    void OnClick()
    {
      MonoSingleton<FacebookMenuHandler>.Instance.LeaderboardRightBtnPress();
    }
}
