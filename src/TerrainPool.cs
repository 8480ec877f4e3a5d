/*
 * Pools terrain chunks through a lazily created singleton. PreloadLogic loads one logic prefab per
 * path type, and it must run before Preload, which wraps each cloned mesh in a copy of that prefab
 * and stores it inactive by chunk type and path type. Spawn hands out a random inactive piece for
 * the level's current chunk type, or clones a story-mode preset, and DeSpawn puts it back.
 * UpdateTrack keeps the spawned pieces in order and despawns the oldest past a limit. The piece
 * the player is on and its lane group are tracked here too, advanced by SetNextPiecePath and
 * SetNextLaneGroup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TerrainPool
{

	/// <summary>
	/// Inactive pieces, keyed first by chunk type and then by path type.
	/// </summary>
	private Dictionary<EChunkType, Dictionary<PathType, List<GameObject>>> m_poolNonActive = new Dictionary<EChunkType, Dictionary<PathType, List<GameObject>>>();
	/// <summary>
	/// Pieces handed out by Spawn; only objects found here are returned to the pool by DeSpawn.
	/// </summary>
	private Dictionary<GameObject, PathType> m_poolActive = new Dictionary<GameObject, PathType>();
	/// <summary>
	/// One piece per path type, filled only in story mode; Spawn clones it when the inactive list
	/// has nothing free.
	/// </summary>
	private Dictionary<PathType, GameObject> m_presets = new Dictionary<PathType, GameObject>();
	/// <summary>
	/// Logic prefabs keyed by path type, filled by PreloadLogic and emptied by Clear.
	/// </summary>
	private Dictionary<PathType, GameObject> m_dLogic = new Dictionary<PathType, GameObject>();

	/// <summary>
	/// Spawned pieces, oldest first, trimmed by UpdateTrack.
	/// </summary>
	private ArrayList m_currentTrack = new ArrayList();

	GameObject preloadFolder;
	GameObject activeFolder;

	/// <summary>
	/// Piece the player is on; the first Spawn sets it while it is unset, and SetNextPiecePath
	/// advances it.
	/// </summary>
	private GameObject m_currentUsedPiece;

	private int m_totalSpawned;
	private int m_passedTracks;

	/// <summary>
	/// Lane group in use on the current piece, filled on demand by GetCurrentLaneGroup.
	/// </summary>
	private LaneGroup m_currentPath;

	private System.Random m_random = new System.Random();

	public GameObject CurrentUsedPiece
	{
		get {
			return m_currentUsedPiece;
		}
	}

	public PathElement currentPathElement{get;set;}

	private static TerrainPool sInstance = null;

	public static TerrainPool Instance
	{
		get
		{
			// If we don't have an instance, create one
			if (sInstance == null)
			{
				sInstance = new TerrainPool();
			}
			// Return the instance
			return sInstance;
		}
	}
	
	public int TotalSpawned
	{
		get { return m_totalSpawned; }
		set { m_totalSpawned = value; }
	}
	
	public int PassedTracks
	{
		get { return m_passedTracks; }
		set { m_passedTracks = value; }
	}
	
	public void PreloadLogic()
	{
		List<GameObject> resourceList = Resources.LoadAll("_Logic").Cast<GameObject>().ToList();
		
		foreach(GameObject go in resourceList)
		{
			PathType type = go.GetComponent<PathElement>().GetPathType();
			
			// A second prefab with the same path type makes Add throw; the warning is logged and
			// the first one loaded is kept.
			try 
			{
				m_dLogic.Add(type, go);
			}catch{
				Debug.LogWarning("type wrong "+type);
			}
		}
	}

    public void Preload(GameObject piece, int count, EChunkType envType)
    {
        // A count of zero or less preloads nothing.
        for (int i = 0; i < count; i++)
        {
            Preload(piece, envType);
        }
    }
    
    public void Preload(GameObject piece, EChunkType envType)
    {
		if(preloadFolder == null)
		{
			preloadFolder = new GameObject();
			preloadFolder.name = "__PreloadedPieces";
		}
		
        if (piece == null)
        {
            return;
        }
		// A piece without PathMesh keeps type None and logs an error; the logic lookup below then
		// decides whether it is pooled.
		PathType type = PathType.None;
		try 
		{			
			type = piece.GetComponent<PathMesh>().m_type;
		}
		catch
		{
			Debug.LogError("Cant get type from: "+ piece.name);

		}
		
		if (!m_poolNonActive.ContainsKey(envType))
		{
			m_poolNonActive.Add(envType, new Dictionary<PathType, List<GameObject>>());
		}
		
        Dictionary<PathType, List<GameObject>> typeDictionary;
		if (m_poolNonActive.TryGetValue(envType, out typeDictionary))
		{
            if (!typeDictionary.ContainsKey(type))
            {
				typeDictionary.Add(type, new List<GameObject>());
			}
            
            // The mesh is cloned before the logic lookup, so when the type has no logic prefab the
            // catch destroys this clone and nothing is pooled.
            GameObject mesh = Object.Instantiate(piece) as GameObject;
			
			try
			{
			
				// The logic clone becomes the pooled root, with the mesh as its child at the local
				// origin, kept inactive until spawned.
				GameObject logic = Object.Instantiate(m_dLogic[type]) as GameObject;
				mesh.transform.parent = logic.transform;
				mesh.transform.localPosition = Vector3.zero;
				logic.SetActive(false);
				
				// Records the chunk type so DeSpawn can return the piece to the same bucket.
				logic.AddComponent<EnvironmentType>().envType = envType;
				
				typeDictionary[type].Add(logic);
				
				// The name is the enum name followed by the list size, so the third piece of a
				// type gets its name plus 3.
				logic.name = System.Enum.GetName(type.GetType(), type) + typeDictionary[type].Count;
				logic.transform.parent = preloadFolder.transform;
				
				if (MonoSingleton<GameLogic>.Instance.IsStoryMode() && !m_presets.ContainsKey(type))
				{
					m_presets.Add(type, logic);
				}
			
			}catch{
				Object.Destroy(mesh);
				Debug.LogError("type "+type+" doesnt exist");
			}
		}
    }
    
    public GameObject Spawn(PathType type)
	{
		if( activeFolder == null)
		{
			activeFolder = new GameObject();
			activeFolder.name = "__ActivePreloadedPieces";
		}
		
        GameObject returnObject = null;

		// Only the bucket of the level's current chunk type is searched.
		if (m_poolNonActive.ContainsKey(LevelGenerator.Instance.chunkType))
		{
			Dictionary<PathType, List<GameObject>> typeDictionary;
			if (m_poolNonActive.TryGetValue(LevelGenerator.Instance.chunkType, out typeDictionary))
			{
				if (typeDictionary.ContainsKey(type))
				{
					List<GameObject> typeList = typeDictionary[type];
					if (typeList.Count > 0)
					{

						// With 4 free pieces, Next(4) picks an index from 0 to 3; removing it
						// stops the same piece being handed out twice.
						int rdmIndex = m_random.Next(typeList.Count);

						returnObject = typeList[rdmIndex];
						typeList.RemoveAt(rdmIndex);

						returnObject.SetActive(true);
						m_poolActive.Add(returnObject, type);

						returnObject.transform.parent = activeFolder.transform;

						returnObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);

						// After Clear, the first spawned piece becomes the current piece.
						if (!m_currentUsedPiece)
						{
							m_currentUsedPiece = returnObject;
						}

						return returnObject;
					}
				}

				if (m_presets.ContainsKey(type))
				{
					// A preset clone also carries EnvironmentType, so DeSpawn later adds it to the
					// inactive list and the pool grows.
					returnObject = (GameObject)Object.Instantiate(m_presets[type]);
					returnObject.name = System.Enum.GetName(type.GetType(), type);
					returnObject.SetActive(true);
					m_poolActive.Add(returnObject, type);
					returnObject.transform.parent = activeFolder.transform;

					returnObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);

					if (!m_currentUsedPiece)
					{
						m_currentUsedPiece = returnObject;
					}

					return returnObject;
				}
				else
				{
					Debug.LogError("No preset, type doesnt exist! " + type);
					return null;
				}
			}
		}

		// Reached when the current chunk type has no bucket.
		Debug.LogError("No Environment, type doesnt exist! " + type);
		return null;
	}

    public void DeSpawn(GameObject objectToDespawn)
	{
		if (objectToDespawn == null || !objectToDespawn.GetComponent<PathElement>())
		{
			return;
		}
		
		PathType type = objectToDespawn.GetComponent<PathElement>().GetPathType();
		// A piece not in the active map is ignored, so despawning it twice has no effect.
		if (m_poolActive.ContainsKey(objectToDespawn))
		{
			m_poolActive.Remove(objectToDespawn);
			
			EChunkType envType = objectToDespawn.GetComponent<EnvironmentType>().envType;
			
			if (!m_poolNonActive.ContainsKey(envType))
			{
				m_poolNonActive.Add(envType, new Dictionary<PathType, List<GameObject>>());
			}
        
			Dictionary<PathType, List<GameObject>> typeDictionary;
			if (m_poolNonActive.TryGetValue(envType, out typeDictionary))
			{
	            if (!typeDictionary.ContainsKey(type))
	            {
					typeDictionary.Add(type, new List<GameObject>());
				}
				
				typeDictionary[type].Add(objectToDespawn);
			}

			
			
			// Reparented and notified while still active, then deactivated.
			objectToDespawn.transform.parent = preloadFolder.transform;
			objectToDespawn.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			objectToDespawn.SetActive(false);
		}
	}
	
	public int TrackCount()
	{
		return m_currentTrack.Count;
	}
	
    public void UpdateTrack(GameObject piece, int limit)
    {
        // Counts every added piece, then trims from the front while the list is over the limit.
        m_totalSpawned++;
        m_currentTrack.Add(piece);

        // With limit 3 and 4 pieces, the oldest is despawned unless it or the next one is the
        // current piece.
        while(m_currentTrack.Count > limit)
        {
            GameObject temporalObject = m_currentTrack[0] as GameObject;
			GameObject temporalNextObject = m_currentTrack[1] as GameObject;

			// Trimming stops when the next entry is missing or destroyed, or when either of the
			// first two is the current piece, so the list can stay above the limit.
			if(!temporalNextObject){
				break;
			}
			//Check if the current piece is the same as the object I am going to despawn			
			if(m_currentUsedPiece == temporalObject || m_currentUsedPiece == temporalNextObject){
				break;
			}

			m_currentTrack.RemoveAt(0);
			DeSpawn(temporalObject);
		}		
	}
	
	public void Clear()
	{
		// Presets and the pooled objects in the scene are kept, but the logic map is emptied, so
		// PreloadLogic is needed again before Preload.
		m_poolNonActive.Clear();
		m_poolActive.Clear();
		m_currentTrack.Clear();
		m_dLogic.Clear();
		
		m_totalSpawned = 0;
		m_passedTracks = 0;
		
		m_currentPath = null;
		m_currentUsedPiece = null;
	}
	
	//Destruye todas las piezas precargadas
	public void DestroyPreloadedPieces()
	{
		// Active pieces and the active map are left as they are.
		m_poolNonActive.Clear();
		m_presets.Clear();
		
		if(preloadFolder != null)
		{
			// Destroys the pooled pieces under the folder; in Unity the removal takes effect after
			// the current frame.
			foreach(Transform t in preloadFolder.transform)
			{
				Object.DestroyObject(t.gameObject);
			}
		}
	}

	public LaneGroup GetCurrentLaneGroup()
	{
		// On first use, takes the first lane group of the current piece; stays null while there is
		// no current piece.
		if (m_currentPath == null)
		{
			if (m_currentUsedPiece)
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().FirstLaneGroup;
			else 
				return null;
		}
		return m_currentPath;
	}

	public void SetNextLaneGroup(ELaneGroup laneType)
	{
		// A turn right uses the second group and a turn left the third; any value not listed
		// leaves the path unchanged.
		switch (laneType)
		{
			case ELaneGroup.ELaneGroupRoot:
			{
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().FirstLaneGroup;
			}break;
			
			case ELaneGroup.ELaneGroupSecond:
			case ELaneGroup.ELaneGroupTurnRight:
			{
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().SecondLaneGroup;
			}break;
			
			case ELaneGroup.ELaneGroupThird:
			case ELaneGroup.ELaneGroupTurnLeft:
			{
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().ThirdLaneGroup;
			}break;
			
			case ELaneGroup.ELaneGroupSplitRight:
			{
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().RightExtraLane;
			}break;
			
			case ELaneGroup.ELaneGroupSplitLeft:
			{
				m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().LeftExtraLane;
			}break;
		}
	}
	
	public void SetNextPiecePath()
	{
		// Moves to the linked next chunk, resets to its first lane group and counts one more
		// passed track.
		m_currentUsedPiece = m_currentUsedPiece.GetComponent<PathElement>().nextChunk;
		m_currentPath = m_currentUsedPiece.GetComponent<PathSpline>().FirstLaneGroup;
		m_passedTracks++;
	}
	
}
