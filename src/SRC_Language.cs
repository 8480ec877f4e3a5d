/*
 * At start, applies the saved "Language" preference, or the system language if none is saved, but
 * only when that name appears in languages.
 */
using UnityEngine;

public class SRC_Language : MonoBehaviour {

	public string[] languages;
	// Use this for initialization
	void Start () {
		Debug.Log ("System Language: " + Application.systemLanguage.ToString ());

		string sLang = PlayerPrefs.GetString ("Language", "None");

		if (sLang.Equals("None"))
		{
			sLang = Application.systemLanguage.ToString ();
		}

		for (int i = 0; i < languages.Length; i++)
		{
			if(sLang == languages[i])
			{

				Localization.instance.currentLanguage = sLang;

				break;
			}
		}
	}
}
