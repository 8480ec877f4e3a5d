using UnityEngine;

public class Unlock
{
	private float m_fCreditPrice = 0.0f;
	private float m_fJewelPrice = 0.0f;
	private bool m_bOnDiscount = false;
	private string m_strDiscountText;

	public enum EType
	{
		NaviBandLvl1,
		NaviBandLvl2,
		NaviBandLvl3,
		NaviBandLvl4,
		NaviBandLvl5,
		MarathonLvl1,
		MarathonLvl2,
		MarathonLvl3,
		MarathonLvl4,
		MarathonLvl5,
	};

	private EType m_eType = EType.NaviBandLvl1;

	public Unlock( float fCreditPrice , float fJewelPrice , EType eType )
	{
		m_fCreditPrice = fCreditPrice;
		m_fJewelPrice = fJewelPrice;
		m_eType = eType;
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
