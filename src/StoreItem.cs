/// <summary>
/// An item of the store's catalogue sold once, for credits or jewels: the base of Unlock and Premium.
/// </summary>
public class StoreItem<TType>
{
	private float m_fCreditPrice = 0.0f;
	private float m_fJewelPrice = 0.0f;
	private bool m_bOnDiscount = false;
	private string m_strDiscountText;

	private TType m_eType;

	public StoreItem( float fCreditPrice , float fJewelPrice , TType eType )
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

	public TType Type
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
