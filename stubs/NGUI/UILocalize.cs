// Stands in for NGUI's UILocalize: shows the localized text of key on its object's label.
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
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null)
		{
			if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key))
				key = lbl.text;
			lbl.text = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
		}
		mLanguage = loc.currentLanguage;
	}
}
