// Stands in for NGUI's IgnoreTimeScale: the base of components that run on real time, also while timeScale is 0.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mTimeStart = -1f;

	protected virtual void OnEnable()
	{
		mTimeStart = Time.realtimeSinceStartup;
	}

	/// <summary>Real seconds since the last call (or since enabled).</summary>
	protected float UpdateRealTimeDelta()
	{
		float time = Time.realtimeSinceStartup;
		float delta = mTimeStart < 0f ? 0f : Mathf.Max(0f, time - mTimeStart);
		mTimeStart = time;
		return delta;
	}
}
