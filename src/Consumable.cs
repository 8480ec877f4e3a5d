/*
 * Holds one consumable item's prices, type, amount, duration, server id and discount state. The
 * constructors set type, amount and duration, and every value except the prices and the type can
 * be changed later through setters.
 */
using UnityEngine;

public class Consumable
{
	
	private float m_fCreditPrice = 0.0f;
	private float m_fJewelPrice = 0.0f;
	private int m_iAmount = 0;
	/// <summary>
	/// Neither constructor sets this, so it stays 0 until ServerId is assigned.
	/// </summary>
	private int m_iServerId = 0;
	private float m_fDuration = 0.0f;
	private bool m_bOnDiscount = false;
	/// <summary>
	/// Stays null until DiscountText is assigned, whatever OnDiscount holds.
	/// </summary>
	private string m_strDiscountText;
		
	/// <summary>
	/// Members carry explicit, non-consecutive numbers, so any cast between EType and int depends
	/// on these exact values.
	/// </summary>
	public enum EType
	{
		CreditMagnet = 3,
		FenixWings = 6,
		FenixShield = 7,
		HealthGel=9,
		DropZone=13,
		SecondChance=14,
		PsychGel=15,
	};
		
	private EType m_eType = EType.CreditMagnet;
		
	public Consumable( float fCreditPrice , float fJewelPrice , EType eType , int iAmount , float fDuration )
	{
		m_fCreditPrice = fCreditPrice;
		m_fJewelPrice = fJewelPrice;
		m_eType = eType;
		m_iAmount = iAmount;
		m_fDuration = fDuration;
	}
	
	/// <summary>
	/// Both prices keep their initial 0.0f here, since this overload takes none.
	/// </summary>
	public Consumable( EType eType , int iAmount , float fDuration )
	{

		m_eType = eType;
		m_iAmount = iAmount;
		m_fDuration = fDuration;
	}
	
	public float CreditPrice
	{
		get
		{
			return m_fCreditPrice;
		}
	}
	
	public float JewelPrice
	{
		get
		{
			return m_fJewelPrice;
		}
	}
	
	public EType Type
	{
		get
		{
			return m_eType;
		}
	}
	
	public int Amount 
	{
		set
		{
			m_iAmount = value;
		}
		
		get
		{
			return m_iAmount;
		}
	}
	
	public int ServerId
	{
		set
		{
			m_iServerId = value;
		}
		
		get
		{
			return m_iServerId;
		}
	}
	
	public float Duration 
	{
		set
		{
			m_fDuration = value;
		}
		
		get
		{
			return m_fDuration;
		}
	}
	
	public bool OnDiscount
	{
		set
		{
			m_bOnDiscount = value;
		}
		
		get
		{
			return m_bOnDiscount;
		}
	}
	
	
	public string DiscountText
	{
		set
		{
			m_strDiscountText = value;
		}
		
		get
		{
			return m_strDiscountText;
		}
	}
}
