// Stands in for NGUI's UIFont: a bitmap font asset, which may hand over to a replacement font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] UIFont mReplacement;

	/// <summary>The font this one hands over to; NGUI refuses itself and breaks a two-way loop.</summary>
	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			UIFont rep = value;
			if (rep == this) rep = null;
			if (rep != null && rep.replacement == this) rep.replacement = null;
			mReplacement = rep;
		}
	}
}
