// Stands in for NGUI's UICamera: the touch count and the taps the host delivers (OnPress true, OnPress false, OnClick).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static int mTouchCount;

	public static int touchCount { get { return mTouchCount; } }

	/// <summary>Host: taps go if it is active and its collider enabled, as a finger pressed and released on it; false if nothing was hit.</summary>
	public static bool Tap(GameObject go)
	{
		if (!IsHit(go))
			return false;
		mTouchCount++;
		try
		{
			Notify(go, "OnPress", true);
			bool over = IsHit(go);
			Notify(go, "OnPress", false);
			if (over)
				Notify(go, "OnClick", null);
		}
		finally
		{
			mTouchCount--;
		}
		return true;
	}

	static bool IsHit(GameObject go)
	{
		if (!NGUITools.GetActive(go))
			return false;
		Collider col = go.GetComponent<Collider>();
		return col != null && col.enabled;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go))
			return;
		if (obj == null)
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
