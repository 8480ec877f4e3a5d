// Stands in for NGUI's UISprite: a widget drawing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; mChanged = true; } } }
}
