// Stands in for NGUI's UILocalize: shows the localized text of key on its object's label (or sprite).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	string mLanguage;
	bool mStarted;

	void OnEnable()
	{
		if (mStarted)
			Localize();
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	internal void OnLocalize(Localization loc)
	{
		if (mLanguage != loc.currentLanguage)
			Localize();
	}

	public void Localize()
	{
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null)
			key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
		if (lbl != null)
			lbl.text = val;
		else if (sp != null)
			sp.spriteName = val;
		mLanguage = loc.currentLanguage;
	}
}
