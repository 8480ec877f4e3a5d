// Stands in for NGUI's UITable: lays its children out in name order, one below the other.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>Each child is as tall as its tallest widget (a label: its scale times its lines).</summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (NGUITools.GetActive(child.gameObject))
				children.Add(child);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float y = 0f;
		foreach (Transform child in children)
		{
			float height = 0f;
			foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
			{
				UILabel lbl = w as UILabel;
				float h = w.transform.localScale.y * (lbl != null ? lbl.relativeSize.y : 1f);
				if (h > height)
					height = h;
			}
			Vector3 pos = child.localPosition;
			pos.y = -y;
			child.localPosition = pos;
			y += height;
		}
	}
}
