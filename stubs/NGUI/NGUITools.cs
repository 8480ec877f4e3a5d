// Stands in for NGUI's NGUITools: activating objects, adding children and destroying objects as NGUI does.
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	/// <summary>Activating an object whose children are all inactive activates them too (NGUI's Unity 3.5 compatibility).</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (!go)
			return;
		if (state)
			Activate(go.transform);
		else
			go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf)
				return;
		for (int i = 0; i < t.childCount; ++i)
			Activate(t.GetChild(i));
	}

	/// <summary>A copy of prefab under parent, at its origin with no rotation and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>On a device NGUI uses the regular, end-of-frame Destroy.</summary>
	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
			Object.Destroy(obj);
	}
}
