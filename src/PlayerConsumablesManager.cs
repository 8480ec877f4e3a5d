using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The consumables the player owns during a run: shown in the inventory and used from it.
/// </summary>
public class PlayerConsumablesManager : MonoSingleton<PlayerConsumablesManager>
{
	private List<Consumable.EType> m_RunningConsumables = new List<Consumable.EType>();

	/// <summary>
	/// Shows on each inventory element the amount the profile owns; the inventory must be active.
	/// </summary>
	public void PopulateInventoryHUD()
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		foreach (UIConsumableElement element in FindObjectsOfType(typeof(UIConsumableElement)) as UIConsumableElement[])
		{
			element.GetComponentInChildren<UILabel>().text = profile.GetConsumableAmount(element.m_Type).ToString();
		}
	}

	/// <summary>
	/// Uses one of the owned consumable and runs it for its duration; one already running is not used again.
	/// </summary>
	public void OnConsumableItemSelected(Consumable.EType eType)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		int iAmount = profile.GetConsumableAmount(eType);
		if (iAmount <= 0 || m_RunningConsumables.Contains(eType))
		{
			return;
		}

		profile.SetConsumableAmount(eType, iAmount - 1);
		SaveGameManager.Instance.Save();
		PopulateInventoryHUD();
		StartCoroutine(RunConsumable(eType, MonoSingleton<StoreManager>.Instance.GetConsumable(eType).Duration));
	}

	private IEnumerator RunConsumable(Consumable.EType eType, float fDuration)
	{
		m_RunningConsumables.Add(eType);
		SetConsumableActive(eType, true);
		yield return new WaitForSeconds(fDuration);
		SetConsumableActive(eType, false);
		m_RunningConsumables.Remove(eType);
	}

	private void SetConsumableActive(Consumable.EType eType, bool bActive)
	{
		switch (eType)
		{
			case Consumable.EType.DropZone:
				LevelRulesManager.Instance.DropZoneActive = bActive;
				break;
			case Consumable.EType.HealthGel:
				if (bActive)
				{
					MonoSingleton<PlayerHealth>.Instance.Health = MonoSingleton<PlayerHealth>.Instance.m_iMaxHealth;
				}
				break;
		}
	}
}
