// Stands in for NGUI's UIFilledSprite: a sprite drawn filled to fillAmount (0..1).
using UnityEngine;

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { float f = Mathf.Clamp01(value); if (mFillAmount != f) { mFillAmount = f; mChanged = true; } }
	}
}
