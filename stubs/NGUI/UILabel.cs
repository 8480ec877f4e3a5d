// Stands in for NGUI's UILabel: a text widget; relativeSize is the printed size in font units.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { string s = value ?? ""; if (mText != s) { mText = s; mChanged = true; } }
	}

	/// <summary>x: characters in the widest line, y: number of lines.</summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int widest = 0;
			foreach (string line in lines) if (line.Length > widest) widest = line.Length;
			return new Vector2(widest, lines.Length);
		}
	}
}
