// Stands in for NGUI's UIPopupList: a list of items with one selected; a new selection shows on textLabel and raises onSelectionChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public OnSelectionChange onSelectionChange;
	public UILabel textLabel;

	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			if (textLabel != null)
				textLabel.text = value;
			if (onSelectionChange != null)
				onSelectionChange(mSelectedItem);
		}
	}
}
