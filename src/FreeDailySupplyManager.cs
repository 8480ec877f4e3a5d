using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Once a day grants m_NumberOfSupplies of its FreeDailySupply children, picked by their chance,
/// and opens the crates popup that shows them.
/// </summary>
public class FreeDailySupplyManager : MonoSingleton<FreeDailySupplyManager>
{
	public int m_NumberOfSupplies = 3;
	public GameObject m_PopUpCrates;

	private FreeDailySupply[] m_Supplies;
	private List<FreeDailySupply> m_DailySupplies = new List<FreeDailySupply>();

	public void Initialize()
	{
		m_Supplies = GetComponentsInChildren<FreeDailySupply>(true);
		m_DailySupplies.Clear();
	}

	public FreeDailySupply GetDailySupply(int i)
	{
		return m_DailySupplies[i];
	}

	/// <summary>
	/// Nothing happens when today's supplies were already given, unless forced.
	/// </summary>
	public void CheckForDailySupplies(bool bForce)
	{
		PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
		DateTime today = DateTimeManager.Instance.CurrentDate.Date;

		if (!bForce && profile.DailySupplyDate.Date == today)
		{
			return;
		}

		m_DailySupplies.Clear();
		for (int i = 0; i < m_NumberOfSupplies; i++)
		{
			FreeDailySupply supply = PickSupply();
			m_DailySupplies.Add(supply);
			Grant(profile, supply);
		}

		profile.DailySupplyDate = today;
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();

		if (m_PopUpCrates != null)
		{
			m_PopUpCrates.SetActive(true);
		}
	}

	/// <summary>
	/// Each supply's chance is its weight among all of them.
	/// </summary>
	private FreeDailySupply PickSupply()
	{
		int iTotal = 0;
		foreach (FreeDailySupply supply in m_Supplies)
		{
			iTotal += supply.m_Chance;
		}

		int iRoll = UnityEngine.Random.Range(0, iTotal);
		foreach (FreeDailySupply supply in m_Supplies)
		{
			iRoll -= supply.m_Chance;
			if (iRoll < 0)
			{
				return supply;
			}
		}
		return m_Supplies[m_Supplies.Length - 1];
	}

	private void Grant(PlayerProfile profile, FreeDailySupply supply)
	{
		Consumable.EType eConsumable;
		switch (supply.m_eType)
		{
			case FreeDailySupply.EType.SmallCreditPack:
			case FreeDailySupply.EType.MediumCreditPack:
			case FreeDailySupply.EType.BigCreditPack:
				profile.CreditsAmount += supply.m_Quantity;
				break;
			case FreeDailySupply.EType.JewelPack:
				profile.JewelsAmount += supply.m_Quantity;
				break;
			default:
				// The other supplies are the consumables of the same name.
				if (Enum.TryParse(supply.m_eType.ToString(), out eConsumable))
				{
					profile.SetConsumableAmount(eConsumable, profile.GetConsumableAmount(eConsumable) + supply.m_Quantity);
				}
				break;
		}
	}
}
