/*
 * Clicking this object calls LeaderboardLeftBtnPress on the FacebookMenuHandler singleton.
 */
using UnityEngine;

public class LeaderboardLeftArrowPress: MonoBehaviour 
{
    void OnClick()
    {
      MonoSingleton<FacebookMenuHandler>.Instance.LeaderboardLeftBtnPress();
    }
}
