// Stands in for NGUI's TweenScale: while enabled, tweens the local scale from one to `to` over one second of real time.
using UnityEngine;

public class TweenScale : IgnoreTimeScale
{
	public Vector3 to = Vector3.one;

	float mFactor;

	void Update()
	{
		mFactor += UpdateRealTimeDelta();
		if (mFactor > 1f)
		{
			mFactor = 1f;
			enabled = false;
		}
		transform.localScale = Vector3.Lerp(Vector3.one, to, mFactor);
	}
}
