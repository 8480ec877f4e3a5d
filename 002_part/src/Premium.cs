using UnityEngine;

public class Premium
{
	private float m_fCreditPrice = 0.0f;
	private float m_fJewelPrice = 0.0f;
	private bool m_bOnDiscount = false;
	private string m_strDiscountText;

	public enum EType
	{
		KitaiSkin,
		CreditBooster,
	};

	private EType m_eType = EType.KitaiSkin;

	public Premium( float fCreditPrice , float fJewelPrice , EType eType )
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
