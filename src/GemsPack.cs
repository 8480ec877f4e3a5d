/*
 * Describes one gem pack. Its product id and gem count are fixed at construction. Its price,
 * currency symbol and discount are set afterwards from the store catalogue and the billing
 * product. StoreManager adds Quantity to the jewel balance once a purchase is paid.
 */
using UnityEngine;

public class GemsPack
{
	private string m_strProductId;
	/// <summary>
	/// Gems added to the jewel balance for each paid purchase.
	/// </summary>
	private int m_iQuantity = 0;
	/// <summary>
	/// Price and currency symbol come from the billing service's product, empty until it is known.
	/// </summary>
	private string m_strPrice = string.Empty;
	private string m_strCurrencySymbol = string.Empty;
	private bool m_bOnDiscount = false;
	/// <summary>
	/// Null until the catalogue sets it.
	/// </summary>
	private string m_strDiscountText;

	public enum EType
	{
		GemsPack1,
		GemsPack2,
		GemsPack3,
		GemsPack4,
	};

	private EType m_eType = EType.GemsPack1;

	public GemsPack( EType eType , string strProductId , int iQuantity )
	{
		m_eType = eType;
		m_strProductId = strProductId;
		m_iQuantity = iQuantity;
	}

	public EType Type
	{
		get
		{
			return m_eType;
		}
	}

	public string ProductId
	{
		get
		{
			return m_strProductId;
		}
	}

	public int Quantity
	{
		get
		{
			return m_iQuantity;
		}
	}

	public string Price
	{
		set
		{
			m_strPrice = value;
		}

		get
		{
			return m_strPrice;
		}
	}

	public string CurrencySymbol
	{
		set
		{
			m_strCurrencySymbol = value;
		}

		get
		{
			return m_strCurrencySymbol;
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
