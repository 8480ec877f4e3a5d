using UnityEngine;
using System.Collections;

/// <summary>
/// Signs in to Facebook from the tally, sends the profile to the scores server and submits the run's scores.
/// </summary>
public class FacebookTallyManager : MonoSingleton<FacebookTallyManager>
{
	void OnEnable()
	{
		Facebook_Handler.fbUserLoginWithReAuth += OnLoggedIn;
		Facebook_Handler.fbUserLoginWithoutReAuth += OnLoggedIn;
	}

	void OnDisable()
	{
		Facebook_Handler.fbUserLoginWithReAuth -= OnLoggedIn;
		Facebook_Handler.fbUserLoginWithoutReAuth -= OnLoggedIn;
	}

	public void LoggIntoFacebookAccount()
	{
		Facebook_Handler.FB_Init();
		Facebook_Handler.Instance.FB_Login();
	}

	private void OnLoggedIn()
	{
		FetchFacebookData.facebookId = string.Empty;
		MonoSingleton<FetchFacebookData>.Instance.GetFBProfile();
		StartCoroutine(SubmitRunScores());
	}

	/// <summary>
	/// The scores are sent under the player's id, so they wait for the profile to be fetched.
	/// </summary>
	private IEnumerator SubmitRunScores()
	{
		while (FetchFacebookData.facebookId != Facebook_Handler.GetFB_ID())
		{
			yield return null;
		}
		MonoSingleton<FetchFacebookData>.Instance.SubmitScore(eRalletecLeaderboardItemType.Distance, PlayerPrefs.GetInt("RunDistance"));
		MonoSingleton<FetchFacebookData>.Instance.SubmitScore(eRalletecLeaderboardItemType.Credits, PlayerPrefs.GetInt("RunCredits"));
	}
}
