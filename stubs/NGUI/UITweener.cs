// Stands in for NGUI's UITweener: the base of tweens, moving a factor from 0 to 1 over duration while enabled.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor;
	float mAmountPerDelta = 1f;

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		mFactor += (duration > 0f ? mAmountPerDelta / duration : 1000f * mAmountPerDelta) * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
		}
		else
			OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}
