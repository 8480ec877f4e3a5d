/*
 * Drives the more-games button. On Start it shows PlayHaven's badge text in a notification when
 * the badge is not empty, and hides the notification otherwise. On click it plays the menu click
 * sound, requests the more_games placement from PlayHaven and sends an analytics event, skipping
 * each call whose manager instance is missing.
 */
using UnityEngine;
using PlayHaven;

/* -----------------------------------------------------
 * - More games button logic, controls its interaction -
 * --------------------------------------------------- */
public class SRC_MoreGames : MonoBehaviour
{
    public GameObject MoreGamesNotification;

    // Use this for initialization
    void Start()
    {
        if (MoreGamesNotification)
        {
            if (PlayHavenManager.instance && PlayHavenManager.instance.Badge != string.Empty)
            {
                MoreGamesNotification.SetActive(true);
                MoreGamesNotification.GetComponentInChildren<UILabel>().text = PlayHavenManager.instance.Badge;
            }
            else
            {
                MoreGamesNotification.SetActive(false);
            }
        }
    }

    public void OnClick()
    {
        // The sound book comes from SRC_MainMenu, which loads it in its Start.
        MonoSingleton<SRC_MainMenu>.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio);

        if (PlayHavenManager.instance)
        {
            PlayHavenManager.instance.ContentRequest("more_games");
        }
        if (RalletecMobileAnalyticsManager.getInstance())
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Main_Menu", "More_Games", null, null, null);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
