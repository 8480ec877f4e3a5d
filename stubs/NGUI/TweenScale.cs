// Stands in for NGUI's TweenScale: tweens the local scale from one to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.one * (1f - factor) + to * factor;
	}
}
