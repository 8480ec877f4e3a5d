// Stands in for NGUI's UITweener: the base of tweens, moving a factor from 0 to 1 over one second of real time while enabled.

public abstract class UITweener : IgnoreTimeScale
{
	float mFactor;

	void Update()
	{
		mFactor += UpdateRealTimeDelta();
		if (mFactor > 1f)
		{
			mFactor = 1f;
			OnUpdate(mFactor);
			enabled = false;
		}
		else
			OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}
