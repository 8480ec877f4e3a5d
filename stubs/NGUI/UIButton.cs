// Stands in for NGUI's UIButton: a button whose widget shows its normal or its disabled colour.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	Color mColor = Color.white;
	bool mStarted;

	void Start()
	{
		Init();
	}

	void Init()
	{
		if (mStarted)
			return;
		mStarted = true;
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			mColor = widget.color;
	}

	/// <summary>Colours the widget; the tween NGUI runs when not immediate ends on the same colour.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = shouldBeEnabled ? mColor : Color.grey;
	}
}
