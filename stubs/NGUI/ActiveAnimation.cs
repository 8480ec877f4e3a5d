// Stands in for NGUI's ActiveAnimation: plays an Animation's clip forward or backward on real time and reports its end.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : IgnoreTimeScale
{
	/// <summary>Sent to eventReceiver, with this component, when the clip ends.</summary>
	public string callWhenFinished;
	public GameObject eventReceiver;

	Animation mAnim;
	bool mNotify;

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		return Play(anim, null, playDirection);
	}

	/// <summary>Null if the animation's object is inactive, as NGUI leaves it so.</summary>
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
	{
		if (!NGUITools.GetActive(anim.gameObject))
			return null;
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null)
			aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.eventReceiver = null;
		aa.callWhenFinished = null;
		aa.Play(clipName, playDirection);
		return aa;
	}

	void Play(string clipName, Direction playDirection)
	{
		enabled = true;
		mAnim.enabled = false;
		bool noName = string.IsNullOrEmpty(clipName);
		if (noName)
		{
			if (!mAnim.isPlaying)
				mAnim.Play();
		}
		else if (!mAnim.IsPlaying(clipName))
			mAnim.Play(clipName);

		foreach (AnimationState state in mAnim)
		{
			if (noName || state.name == clipName)
			{
				// This stub multiplies the speed by the direction's enum value even for
				// Direction.Toggle, unlike NGUI, which first turns Toggle into Forward or Reverse
				// against the way the clip last played.
				state.speed = Mathf.Abs(state.speed) * (int)playDirection;
				if (playDirection == Direction.Reverse && state.time == 0f)
					state.time = state.length;
				else if (playDirection == Direction.Forward && state.time == state.length)
					state.time = 0f;
			}
		}
		mNotify = true;
		mAnim.Sample();
	}

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		if (delta == 0f || mAnim == null)
			return;

		bool isPlaying = false;
		foreach (AnimationState state in mAnim)
		{
			if (!mAnim.IsPlaying(state.name))
				continue;
			float movement = state.speed * delta;
			state.time += movement;
			if (movement < 0f)
			{
				if (state.time > 0f)
					isPlaying = true;
				else
					state.time = 0f;
			}
			else if (state.time < state.length)
				isPlaying = true;
			else
				state.time = state.length;
		}
		mAnim.Sample();
		if (isPlaying)
			return;

		enabled = false;
		if (mNotify)
		{
			mNotify = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
