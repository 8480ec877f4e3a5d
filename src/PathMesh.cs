using UnityEngine;

/// <summary>
/// The art of a track piece: its type, and the zip line obstacles of which one is switched on per spawn.
/// </summary>
public class PathMesh : MonoBehaviour
{
	public PathType m_type = PathType.Straight;

	public GameObject[] ZiplineObstacleLeft = new GameObject[0];
	public GameObject[] ZiplineObstacleRight = new GameObject[0];
	public GameObject[] ZiplineObstacleCenter = new GameObject[0];

	public EPathCategory Category
	{
		get
		{
			return (EPathCategory)((int)m_type / 10);
		}
	}

	/// <summary>
	/// A pooled piece comes back with its obstacles off, ready for the next pick.
	/// </summary>
	void OnDespawned()
	{
		foreach (GameObject[] obstacles in new GameObject[][] { ZiplineObstacleLeft, ZiplineObstacleRight, ZiplineObstacleCenter })
		{
			foreach (GameObject obstacle in obstacles)
			{
				if (obstacle)
				{
					obstacle.SetActive(false);
				}
			}
		}
	}
}
