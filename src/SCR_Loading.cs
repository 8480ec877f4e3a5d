/*
 * Awake picks a random loading background and tip, then Start frees unused assets and loads the
 * next scene asynchronously, choosing it from PlayerPrefs flags.
 */
using UnityEngine;
using System.Collections;

public class SCR_Loading : MonoBehaviour {

    public static bool ftue = true;

    void Awake()
    {
        //load random bg according to random number
        int index = Random.Range(0, 14);
        Debug.Log("index = " + index);
        // Random.Range with ints excludes 14, so index runs 0 to 13. The tip key uses it whole and
        // the background uses index % 3, so 7 gives Loading_7 and loadingBg_1.
        GameObject bg = (GameObject)Instantiate(Resources.Load("GUI/LoadingBG/loadingBg_" + index % 3));
        GameObject root = GameObject.Find("Loading");
        Transform tipText = root.transform.FindChild("loadingTipText");
        tipText.gameObject.GetComponent<UILocalize>().key = "Loading_" + index;
        bg.transform.parent = root.transform;
    }

    IEnumerator Start()
    { 
        string levelName = PlayerPrefs.GetString("CurrentScene");
        string loadingFromlevel = PlayerPrefs.GetString("LoadingFromLevel", "no");
        if (string.IsNullOrEmpty(levelName))
        {
            Debug.LogError("There is no level selected!");
        }
        
        // Unused assets are released and awaited before the next scene starts loading.
        AsyncOperation unloading = Resources.UnloadUnusedAssets();
        yield return unloading;
       
        // LoadingFromLevel set to yes leads to the tally scene, or to its tutorial variant with a
        // save when the slot marks a first-time user.
        if (loadingFromlevel == "yes")
        {
            AsyncOperation async;
            if (SaveGameManager.Instance.PlayerSlot.IsUserNotFirstTime)
            {
            async = Application.LoadLevelAsync("tally");
            }
            else
            {
                async = Application.LoadLevelAsync("tally_tutorial");
                SaveGameManager.Instance.Save();
                SaveGameManager.Instance.Flush();
            }
            // Resetting the flag keeps the next pass through this scene from going to the tally
            // again.
            PlayerPrefs.SetString("LoadingFromLevel", "no");
            yield return async;
        }
        else
        {
            // Otherwise FromTally set to 1 leads to the menu, and any other value loads
            // CurrentScene.
            int tallyFlag = PlayerPrefs.GetInt("FromTally", 0);
            if (tallyFlag == 1)
            {
                AsyncOperation async = Application.LoadLevelAsync("menu");
                yield return async;
            }
            else
            {

                AsyncOperation async = Application.LoadLevelAsync(levelName);
                yield return async;
            }
        }
        Debug.Log("Loading complete");
    }
}
