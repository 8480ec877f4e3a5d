using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The logic of a track piece (one prefab per PathType in Resources/_Logic): where its exit is, the
/// next piece, and the items and enemies placed on it, which leave again when the piece returns to
/// the pool.
/// </summary>
public class PathElement : MonoBehaviour
{
	public PathType m_eType = PathType.Straight;

	/// <summary>
	/// The exit, from the piece's origin in its own space, and the turn the next piece takes there.
	/// A T-split's left exit; splitBounds and splitRotation are its right exit.
	/// </summary>
	public Vector3 bounds = new Vector3(0.0f, 0.0f, 20.0f);
	public Vector3 rotation = Vector3.zero;
	public Vector3 splitBounds = Vector3.zero;
	public Vector3 splitRotation = Vector3.zero;

	public int m_iCoinCount = 5;
	public float m_fItemHeight = 1.0f;
	public Transform m_PowerupSpot;
	public Transform m_CardSpot;
	public Transform m_GemSpot;
	public GameObject[] m_RandomEnemies = new GameObject[0];

	[HideInInspector]
	public GameObject nextChunk;

	private List<GameObject> m_Items = new List<GameObject>();
	private List<GameObject> m_Enemies = new List<GameObject>();

	private static readonly BonusItem.BonusItemType[] sPowerups =
	{
		BonusItem.BonusItemType.kBonusItemMagnet,
		BonusItem.BonusItemType.kBonusItemShield,
		BonusItem.BonusItemType.kBonusItemWings,
	};

	public PathType GetPathType()
	{
		return m_eType;
	}

	/// <summary>
	/// A row of coins along one lane picked at random, spread over the piece's length.
	/// </summary>
	public bool AddCoins(Transform previous, Transform current, EPathCategory eCategory)
	{
		if (m_iCoinCount <= 0)
		{
			return false;
		}
		float fLane = RandomLane();
		bool bPlaced = false;
		for (int i = 0; i < m_iCoinCount; i++)
		{
			GameObject coin = BonusPool.Instance.Get(BonusItem.BonusItemType.kBonusItemCoin);
			if (coin == null)
			{
				break;
			}
			Place(coin, current, new Vector3(fLane, m_fItemHeight, bounds.z * (i + 1) / (m_iCoinCount + 1)));
			bPlaced = true;
		}
		return bPlaced;
	}

	public bool AddCard(Transform previous, Transform current, EPathCategory eCategory)
	{
		return AddAtSpot(BonusItem.BonusItemType.kBonusItemCard, m_CardSpot);
	}

	public bool AddPowerups(Transform previous, Transform current, EPathCategory eCategory)
	{
		return AddAtSpot(sPowerups[Random.Range(0, sPowerups.Length)], m_PowerupSpot);
	}

	public bool AddGem(Transform previous, Transform current, EPathCategory eCategory)
	{
		return AddAtSpot(BonusItem.BonusItemType.kBonusItemGem, m_GemSpot);
	}

	/// <summary>
	/// One of the piece's enemies, on a lane picked at random halfway along the piece.
	/// </summary>
	public void SpawnRandomEnemy()
	{
		if (m_RandomEnemies.Length == 0)
		{
			return;
		}
		GameObject prefab = m_RandomEnemies[Random.Range(0, m_RandomEnemies.Length)];
		if (prefab == null)
		{
			return;
		}
		GameObject enemy = Instantiate(prefab) as GameObject;
		enemy.name = "Enemy";
		enemy.transform.parent = transform;
		enemy.transform.rotation = transform.rotation;
		enemy.transform.localPosition = new Vector3(RandomLane(), 0.0f, bounds.z * 0.5f);
		AddEnemy(enemy);
	}

	public void AddEnemy(GameObject enemy)
	{
		m_Enemies.Add(enemy);
	}

	/// <summary>
	/// A tapped enemy of the piece goes, and counts for the daily challenge of kills.
	/// </summary>
	public void CutDown(GameObject enemy)
	{
		if (m_Enemies.Remove(enemy))
		{
			Destroy(enemy);
			if (DailyChallengesManager.Instance != null)
			{
				DailyChallengesManager.Instance.UpdateChallenge(EDailyChallengeType.KillNumberOfEnemy, 1);
			}
		}
	}

	/// <summary>
	/// The player passes the piece: it picks up the coins on it, and an enemy still standing costs a health point.
	/// </summary>
	public void Pass()
	{
		List<GameObject> coins = m_Items.FindAll(item => item.GetComponent<BonusItem>().m_eType == BonusItem.BonusItemType.kBonusItemCoin);
		foreach (GameObject coin in coins)
		{
			m_Items.Remove(coin);
			BonusPool.Instance.Release(coin);
		}
		MonoSingleton<PlayerProgressionManager>.Instance.PickedCoins += coins.Count;
		if (m_Enemies.Exists(enemy => enemy))
		{
			MonoSingleton<PlayerHealth>.Instance.Hurt();
		}
	}

	private float RandomLane()
	{
		PathInfo info = GetComponent<PathInfo>();
		float[] lanes = { info.m_LeftSideOffset, info.m_CenterSideOffset, info.m_RightSideOffset };
		return lanes[Random.Range(0, lanes.Length)];
	}

	private bool AddAtSpot(BonusItem.BonusItemType eType, Transform spot)
	{
		if (spot == null)
		{
			return false;
		}
		GameObject item = BonusPool.Instance.Get(eType);
		if (item == null)
		{
			return false;
		}
		Place(item, spot, Vector3.zero);
		return true;
	}

	private void Place(GameObject item, Transform parent, Vector3 vLocalPosition)
	{
		item.transform.parent = parent;
		item.transform.localPosition = vLocalPosition;
		item.transform.rotation = parent.rotation;
		m_Items.Add(item);
	}

	/// <summary>
	/// TerrainPool sends this before the piece goes back to the pool.
	/// </summary>
	void OnDespawned()
	{
		foreach (GameObject item in m_Items)
		{
			BonusPool.Instance.Release(item);
		}
		m_Items.Clear();
		foreach (GameObject enemy in m_Enemies)
		{
			if (enemy)
			{
				Destroy(enemy);
			}
		}
		m_Enemies.Clear();
	}

	/// <summary>
	/// TerrainPool sends this when the piece is handed out; the piece placed after it links itself here.
	/// </summary>
	void OnSpawned()
	{
		nextChunk = null;
	}
}
