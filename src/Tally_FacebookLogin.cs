/*
 * Clicking this object logs, then calls LoggIntoFacebookAccount on the FacebookTallyManager
 * singleton.
 */
using UnityEngine;

public class Tally_FacebookLogin : MonoBehaviour {

    void OnClick()
    {
        Debug.Log("FacebookLogin OnClick");
        MonoSingleton<FacebookTallyManager>.Instance.LoggIntoFacebookAccount();
    }
}
