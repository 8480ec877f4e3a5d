// Stands in for NGUI's Localization: the current language and its `key = value` data from Resources/<Language>.txt.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>Made on first use and kept across scene loads, in the language PlayerPrefs names.</summary>
	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				GameObject go = new GameObject("_Localization");
				DontDestroyOnLoad(go);
				mInst = go.AddComponent<Localization>();
				mInst.currentLanguage = PlayerPrefs.GetString("Language", "English");
			}
			return mInst;
		}
	}

	/// <summary>Setting it loads that language's data (none if its file is missing) and re-localizes the active labels.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value)
				return;
			mLanguage = value;
			mDictionary.Clear();
			TextAsset txt = string.IsNullOrEmpty(value) ? null : Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (txt != null)
				Read(txt.text);
			foreach (UILocalize loc in Object.FindObjectsOfType(typeof(UILocalize)))
				loc.OnLocalize(this);
		}
	}

	void Read(string text)
	{
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			int split = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || split < 0)
				continue;
			mDictionary[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// <summary>The text for key in the current language; a key without one stands for itself.</summary>
	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}
}
