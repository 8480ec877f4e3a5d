/*
 * Holds the price list of one upgrade, one entry per level, filled in catalogue order by AddLevel.
 * It also holds the level the player owns, which StoreManager sets from the profile before
 * NextLevel is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Upgrade
{
	/// <summary>
	/// Prices and discounts per level: index 0 holds level 1.
	/// </summary>
	private List<float> m_CreditPrices = new List<float>();
	/// <summary>
	/// Always the same length as m_CreditPrices, since AddLevel appends to all four lists together.
	/// </summary>
	private List<float> m_JewelPrices = new List<float>();
	private List<bool> m_OnDiscounts = new List<bool>();
	private List<string> m_DiscountTexts = new List<string>();
	/// <summary>
	/// The owned level, 0 for none; only SetLevelFromInt changes it.
	/// </summary>
	private int m_iLevel = 0;

	public enum EType
	{
		CutlassDamage,
		DropZoneUpgrade,
		GlideJump,
		MagnetBoost,
		Meditation,
		SlideRoll,
		SmallHealth,
	};

	private EType m_eType = EType.CutlassDamage;

	public Upgrade( EType eType )
	{
		m_eType = eType;
	}

	public void AddLevel( float fCreditPrice , float fJewelPrice , bool bOnDiscount , string strDiscountText )
	{
		m_CreditPrices.Add(fCreditPrice);
		m_JewelPrices.Add(fJewelPrice);
		m_OnDiscounts.Add(bOnDiscount);
		m_DiscountTexts.Add(strDiscountText);
	}

	public EType Type
	{
		get
		{
			return m_eType;
		}
	}

	public int NextLevel
	{
		get
		{
			return m_iLevel + 1;
		}
	}

	public void SetLevelFromInt( int iLevel )
	{
		m_iLevel = iLevel;
	}

	public int GetMaxLevel()
	{
		// The number of levels added so far: three AddLevel calls give 3.
		return m_CreditPrices.Count;
	}

	/// <summary>
	/// Levels outside 1..GetMaxLevel cost 0, which the shop reads as not buyable.
	/// </summary>
	public float GetCreditPrice( int iLevel )
	{
		return IsLevel(iLevel) ? m_CreditPrices[iLevel - 1] : 0.0f;
	}

	public float GetJewelsPrice( int iLevel )
	{
		return IsLevel(iLevel) ? m_JewelPrices[iLevel - 1] : 0.0f;
	}

	public bool GetOnDiscount( int iLevel )
	{
		return IsLevel(iLevel) && m_OnDiscounts[iLevel - 1];
	}

	public string GetDiscountText( int iLevel )
	{
		return IsLevel(iLevel) ? m_DiscountTexts[iLevel - 1] : string.Empty;
	}

	private bool IsLevel( int iLevel )
	{
		// Only the credit list is checked, which relies on all four lists having equal length.
		return iLevel >= 1 && iLevel <= m_CreditPrices.Count;
	}
}
