/*
 * Shows the player's credit or jewel balance on this object's UILabel, refreshing whenever the
 * object is enabled or UpdateBalance is called. Without a UILabel nothing is written.
 */
using UnityEngine;

public class SRC_PlayerBalance : MonoBehaviour
{
	
	public enum ECurrency
	{
		Credits,
		Jewels
	}

	public ECurrency m_Currency;
	
	void OnEnable()
	{
		UpdateBalance();
	}
	
	public void UpdateBalance()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		
		UILabel currencyLabel = gameObject.GetComponent<UILabel>();
		if (currencyLabel != null)
		{
			switch (m_Currency)
			{
				case ECurrency.Credits:
					currencyLabel.text = profile.CreditsAmount.ToString();
					break;
					
				case ECurrency.Jewels:
					currencyLabel.text = profile.JewelsAmount.ToString();
					break;
					
				default:
					currencyLabel.text = "-";
					break;
			}
		}
	}
}
