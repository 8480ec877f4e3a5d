// Stands in for NGUI's UISprite: a widget drawing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; mChanged = true; } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; mChanged = true; } } }
}
