// Stands in for NGUI's SpringPanel: springs a panel's local position to a target over frames, on real time.
using UnityEngine;

public class SpringPanel : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, SpringLerp(strength, delta));
		if ((transform.localPosition - target).magnitude < 0.001f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}

	// NGUI's spring: per millisecond the position closes 0.001 * strength of the remaining gap.
	static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f)
			deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		return 1f - (float)System.Math.Pow(1f - 0.001f * strength, ms);
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
