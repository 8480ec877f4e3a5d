// Stands in for NGUI's UIWidget: the base of every drawn element (colour, alpha, pivot).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Left, Center }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; mChanged = true; } } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }

	/// <summary>Flags the widget for a redraw, as NGUI does when its look changes.</summary>
	public virtual void MarkAsChanged() { mChanged = true; }
}
