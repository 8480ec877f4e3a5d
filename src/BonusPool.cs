using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inactive copies of the bonus prefabs (Resources/Bonus/Coin, Card, Gem, Magnet, Shield, Wings), handed
/// out to the track pieces and taken back when a piece returns to the TerrainPool.
/// </summary>
public class BonusPool
{
	private Dictionary<BonusItem.BonusItemType, List<GameObject>> m_dPool = new Dictionary<BonusItem.BonusItemType, List<GameObject>>();
	private GameObject m_Folder;

	private static BonusPool sInstance = null;

	public static BonusPool Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new BonusPool();
			}
			return sInstance;
		}
	}

	public void Preload(BonusItem.BonusItemType eType, int iCount)
	{
		for (int i = 0; i < iCount; i++)
		{
			GameObject item = Create(eType);
			if (item == null)
			{
				return;
			}
			Release(item);
		}
	}

	/// <summary>
	/// An active item of that kind, from the pool or a new copy when the pool has none; null when the
	/// prefab is missing.
	/// </summary>
	public GameObject Get(BonusItem.BonusItemType eType)
	{
		List<GameObject> list = GetList(eType);
		// Items of a scene that was unloaded are gone.
		list.RemoveAll(item => !item);
		GameObject result;
		if (list.Count > 0)
		{
			result = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			result = Create(eType);
		}
		if (result != null)
		{
			result.SetActive(true);
		}
		return result;
	}

	public void Release(GameObject item)
	{
		if (!item)
		{
			return;
		}
		if (!m_Folder)
		{
			m_Folder = new GameObject("__BonusPool");
		}
		item.SetActive(false);
		item.transform.parent = m_Folder.transform;
		GetList(item.GetComponent<BonusItem>().m_eType).Add(item);
	}

	private List<GameObject> GetList(BonusItem.BonusItemType eType)
	{
		if (!m_dPool.ContainsKey(eType))
		{
			m_dPool.Add(eType, new List<GameObject>());
		}
		return m_dPool[eType];
	}

	private GameObject Create(BonusItem.BonusItemType eType)
	{
		string strPath = "Bonus/" + eType.ToString().Substring("kBonusItem".Length);
		GameObject prefab = Resources.Load(strPath) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("cant find bonus prefab " + strPath);
			return null;
		}
		GameObject item = Object.Instantiate(prefab) as GameObject;
		item.GetComponent<BonusItem>().m_eType = eType;
		return item;
	}
}
