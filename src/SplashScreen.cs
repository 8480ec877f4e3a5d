/*
 * Loads the save data and starts the menu music at Start. While Space is held, every PlayerPrefs
 * key is deleted each frame.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		SaveGameManager.Instance.Load();
    MenuMusic.Instance.PlayMusic();
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.Space))  PlayerPrefs.DeleteAll();
	}

	void ProcessAuthentication (bool success) {
      if(success)
             Debug.Log("SplashScreen::ProcessAuthentication> authenticated");
             else Debug.Log("SplashScreen::ProcessAuthentication> fail");
  }
}
