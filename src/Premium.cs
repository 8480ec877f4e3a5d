/// <summary>
/// A premium store item, built from its catalogue line's credit and jewel prices.
/// </summary>
public class Premium : StoreItem<Premium.EType>
{
	public enum EType
	{
		KitaiSkin,
		CreditBooster,
	};

	public Premium( float fCreditPrice , float fJewelPrice , EType eType ) : base( fCreditPrice , fJewelPrice , eType )
	{
	}
}
