/// <summary>
/// An unlockable store item; once its profile amount reaches 1, its discount stops counting.
/// </summary>
public class Unlock : StoreItem<Unlock.EType>
{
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

	public Unlock( float fCreditPrice , float fJewelPrice , EType eType ) : base( fCreditPrice , fJewelPrice , eType )
	{
	}
}
