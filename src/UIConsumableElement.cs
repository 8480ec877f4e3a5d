/*
 * Sends its consumable type to the consumables manager on click, and does nothing when no manager
 * instance exists.
 */
using UnityEngine;

public class UIConsumableElement : MonoBehaviour 
{
	public Consumable.EType m_Type = Consumable.EType.CreditMagnet;

    public void OnClick()
    {
		if (MonoSingleton<PlayerConsumablesManager>.Instance != null)
		{
			MonoSingleton<PlayerConsumablesManager>.Instance.OnConsumableItemSelected( m_Type );
		}
    }
}
