// Stands in for NGUI's UITexture: a widget drawing one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; mChanged = true; } } }
}
