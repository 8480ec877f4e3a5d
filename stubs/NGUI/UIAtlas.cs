// Stands in for NGUI's UIAtlas: a sprite atlas asset, which may hand over to a replacement atlas.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] UIAtlas mReplacement;

	/// <summary>The atlas this one hands over to; NGUI refuses itself and breaks a two-way loop.</summary>
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value;
			if (rep == this) rep = null;
			if (rep != null && rep.replacement == this) rep.replacement = null;
			mReplacement = rep;
		}
	}
}
