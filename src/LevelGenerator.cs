/*
 * Builds the running track from pooled terrain chunks, either in a scripted story order or in a
 * weighted random endless order. Start preloads the chunk prefabs into TerrainPool, sets lightmaps
 * and lays the first pieces. FixedUpdate then calls GenerateTrack once the player has passed
 * enough spawned pieces. In endless mode CheckRules picks each next PathType from the last piece's
 * type, the sequence counters and flags, rule overrides and environment switches. SpawnPiece
 * places each piece at a shared end position and rotation and chains it to the previous piece, so
 * pieces must be spawned in track order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the state of one run: the placement cursor, the story-mode queue, the piece types the
/// current environment can build and the counters of any multi-piece sequence in progress.
/// </summary>
public class LevelGenerator : MonoSingleton<LevelGenerator>
{
    /// <summary>
    /// Story chunk list with one entry per line. The text before the first '.' is the prefab
    /// resource path, and each ';'-separated field after the first names an enemy prefab, so a line
    /// "A.x;B;C" loads prefab A with enemies B and C.
    /// </summary>
    public TextAsset filePath;
    /// <summary>
    /// Read instead of filePath only when the BossBattleDeath pref is 1; if this is unassigned,
    /// filePath is used and an error is logged.
    /// </summary>
    public TextAsset TutorialBossFilePath;
    /// <summary>
    /// Pool bucket for story preloads; in endless mode it names the current environment, which the
    /// opening run and environment switching compare against.
    /// </summary>
    public EChunkType chunkType;

    // These vars are needed for narrative sequences
    int m_iChosenSideViewLength = 0;
    bool m_bSideViewPath = false;
    int m_iChosenFreeFallLength = 0;
    bool m_bFreeFallPath = false;
    int m_iChosenSplitPathLength = 0;
    bool m_bSplitPath = false;
    int m_iChosenActionSequenceLength = 0;
    bool m_bActionSequence = false;
    int m_iZipLineLength = 0;
    /// <summary>
    /// A public property, so other code can set or clear it; Start clears it, and TypeDoesntExist
    /// clears it when a wanted piece type is missing.
    /// </summary>
    public bool m_bZipLine { get; set; }

    /// <summary>
    /// While true, GenerateEndlessPiece adds nothing. GetRandomPiece sets it when it picks a Split
    /// piece, and in this class only PreloadEndlessMode clears it.
    /// </summary>
    [HideInInspector]
    public bool WaitOnTSplit = false;

    /// <summary>
    /// Environment order for endless mode; index i lines up with allAvailableEnvPrefabList[i], and
    /// entry 0 is the environment a run starts in.
    /// </summary>
    public List<EChunkType> chunkTypeSequenceForMarathonMode;
    /// <summary>
    /// Once currentEnvDistance exceeds this value, CheckRules moves on to the next environment in
    /// the sequence.
    /// </summary>
    public int chunkTypeDistanceForMarathonMode;
    /// <summary>
    /// Compared with chunkTypeDistanceForMarathonMode and reset to 0 when that check passes;
    /// nothing in this class increases it.
    /// </summary>
    [HideInInspector]
    public float currentEnvDistance = 0;
    /// <summary>
    /// Grows by one per environment check and is taken modulo the sequence count, so with three
    /// environments it visits indices 1, 2, 0, 1 and so on.
    /// </summary>
    private int currentEnvIndex = 0;
    /// <summary>
    /// The last two spawned pieces; previousTransform is passed with the new piece to the powerup,
    /// card, coin and gem placement calls.
    /// </summary>
    private Transform currentTransform;
    private Transform previousTransform;
    /// <summary>
    /// Most recently spawned piece. It stays null until the first spawn, which is how
    /// GenerateEndlessPiece knows to lay the opening run.
    /// </summary>
    private GameObject currentSpawnedPiece;
    /// <summary>
    /// Placement cursor: the world position and rotation where the next piece's origin goes.
    /// SpawnPiece advances it after each piece, and GetStraightAfterSplit rewinds and re-advances
    /// it.
    /// </summary>
    private Vector3 endPos = Vector3.zero;
    /// <summary>
    /// Local exit offset and turn of the last spawned piece, kept so GetStraightAfterSplit can undo
    /// that piece's advance.
    /// </summary>
    private Vector3 prevPos = Vector3.zero;
    private Quaternion endRotation = Quaternion.Euler(0, 0, 0);
    private Quaternion prevRotation = Quaternion.Euler(0, 0, 0);
    /// <summary>
    /// Chooses which exit of a Split piece the track continues from. TurnLeft uses the piece's
    /// bounds and rotation; any other value uses its split bounds and split rotation.
    /// </summary>
    [HideInInspector]
    public PathType SplitTDirection = PathType.None;

    /// <summary>
    /// Added to the cursor's y after a FreeFallStart or FreeFallEnd piece, so the following piece
    /// sits this many units higher.
    /// </summary>
    public float FreeFallChunkOffset = 300;

    /// <summary>
    /// Used both in the spawn test in FixedUpdate and as the argument to TerrainPool.UpdateTrack.
    /// </summary>
    private int stackSize = 7;
    /// <summary>
    /// Number of pooled copies of each endless-mode prefab; story chunks get one copy each.
    /// </summary>
    private int preloadCount = 5;

    /// <summary>
    /// Story-mode queue in file order. Each entry pairs a chunk's PathMesh with the enemy prefabs
    /// to place on it, and GenerateStoryPiece consumes the front entry.
    /// </summary>
    private List<KeyValuePair<PathMesh, List<GameObject>>> track = new List<KeyValuePair<PathMesh, List<GameObject>>>();
    /// <summary>
    /// Piece types the current environment can build. Only the keys are read here, by
    /// TypeDoesntExist; the value 5 stored for each is not read in this class.
    /// </summary>
    private Dictionary<PathType, int> dAvailableMeshes = new Dictionary<PathType, int>();

    /// <summary>
    /// One prefab list per entry of chunkTypeSequenceForMarathonMode, in the same order; it is
    /// built only in endless mode.
    /// </summary>
    private List<List<GameObject>> allAvailableEnvPrefabList;

    /// <summary>
    /// Relative weights, not percentages. With Plain at 3 and the other six normal categories at 1,
    /// the roll covers 0..9 and Plain wins on 0..3. WallRun weighs only in drop-zone picks, and
    /// Turn and SplitPath weigh only outside them.
    /// </summary>
    public int plainPercent = 1;
    public int plainRampPercent = 1;
    public int obstaclePercent = 1;
    public int obstacleKillPercent = 1;
    public int turnPercent = 1;
    public int enemyPercent = 1;
    public int splitPathPercent = 1;
    public int wallRunPercent = 1;
    /// <summary>
    /// Counts repeats of the same split-path turn direction; it resets when the direction changes
    /// and after a forced flip.
    /// </summary>
    private int m_consecutiveTurns = 0;
    // One generator for every pick, so picks made in the same frame are not drawn from the same seed.
    private System.Random m_random = new System.Random();

    /// <summary>
    /// Sequence lengths are drawn with both bounds included, so 5 and 10 give between 5 and 10
    /// middle pieces between the start and end pieces.
    /// </summary>
    public int MinSideViewLength = 5;
    public int MaxSideViewLength = 10;
    public int MinFreeFallLength = 5;
    public int MaxFreeFallLength = 10;
    public int MinSplitPathLength = 5;
    public int MaxSplitPathLength = 10;
    public int MinActionSequenceLength = 10;
    public int MaxActionSequenceLength = 30;
    public int MinZipLineLength = 5;
    public int MaxZipLineLength = 10;

    /// <summary>
    /// Category of the current pick. SpawnPiece reads it for zipline obstacles and pickups, so it
    /// must be set before the piece is spawned.
    /// </summary>
    private EPathCategory m_eSelectedCategory = EPathCategory.None;
    private PathType m_eSelectedType = PathType.None;
    /// <summary>
    /// Last split-path turn direction. Non-turn pieces and the end of a split path do not reset it.
    /// </summary>
    private PathType m_previousTurn = PathType.None;

    public bool FreeFallMode { get { return m_bFreeFallPath; } }
    public bool SplitPathMode { get { return m_bSplitPath; } }
    public bool ActionSequenceMode { get { return m_bActionSequence; } }

    /// <summary>
    /// Preloading runs before the first GenerateTrack because endless picks are checked against
    /// dAvailableMeshes, which PreloadEndlessMode fills.
    /// </summary>
    void Start()
    {
        // Cleared first so the objective-screen check in GenerateEndlessPiece does not block the
        // opening run.
        GameBehaviour.isObjectiveScreenOn = false;
        m_bZipLine = false;

        TerrainPool.Instance.PreloadLogic();

        if (MonoSingleton<GameLogic>.Instance.IsStoryMode())
        {
            PreloadStoryMode();
        }
        else
        {
            PreloadEndlessMode();
        }

        BonusPool.Instance.Preload(BonusItem.BonusItemType.kBonusItemCoin, 50);

        SetLightmaps();

        // Setup the default amount of tracks and tile stacks
        for (int i = 0; i < 1; i++)
        {
            // The loop runs once. In endless mode this call lays the whole opening run because no
            // piece exists yet; in story mode it takes the first queued chunk.
            GenerateTrack();
        }
    }


    /// <summary>
    /// Chooses the chunk list and resolves every non-empty line into a prefab and its enemy
    /// prefabs. It preloads one pooled copy per chunk and queues the chunks in file order for
    /// GenerateStoryPiece.
    /// </summary>
    private void PreloadStoryMode()
    {
        string[] chunkList;
        if (PlayerPrefs.GetInt("BossBattleDeath") == 1)
        {
            if (TutorialBossFilePath != null)
            {
                chunkList = TutorialBossFilePath.text.Split('\n');
            }
            else
            {
                Debug.LogError("Cant find tutorial filepath");
                chunkList = filePath.text.Split('\n');
            }

            // Resetting the pref means the boss tutorial list applies only to the first load after
            // it was set.
            PlayerPrefs.SetInt("BossBattleDeath", 0);

            //Turn off UI part of the tutorial
            if (MonoSingleton<TutorialTryAgain>.Instance != null)
            {
                MonoSingleton<TutorialTryAgain>.Instance.DeactivateDefaultTutorialMessages();
                MonoSingleton<TutorialTryAgain>.Instance.BossBattleDeath = true;
            }
        }
        else
        {
            chunkList = filePath.text.Split('\n');
        }

        foreach (var chunk in chunkList)
        {
            if (chunk.Length > 0)
            {
                var s = chunk.Split('.');
                GameObject obj = Resources.Load(s[0]) as GameObject;
                // A prefab that fails to load is logged and skipped, so the queue ends up with
                // fewer chunks than the file has lines.
                if (!obj)
                {
                    Debug.LogError("cant find prefab " + s[0]);
                }
                else
                {
                    List<GameObject> enemies = new List<GameObject>();
                    // The whole line is split again on ';', so field 0 (the prefab part) is
                    // skipped and each later field is an enemy path. A field that fails to load
                    // adds null, which CreateEnemy ignores, but that null still uses up its lane
                    // position.
                    s = chunk.Split(';');
                    for (int i = 1; i < s.Count(); i++)
                    {
                        GameObject g = Resources.Load(s[i]) as GameObject;
                        enemies.Add(g);
                    }

                    TerrainPool.Instance.Preload(obj, 1, chunkType);
                    // GenerateStoryPiece uses only this PathMesh's m_type and Category to request
                    // a piece from the pool.
                    track.Add(new KeyValuePair<PathMesh, List<GameObject>>(obj.GetComponent<PathMesh>(), enemies));
                }
            }
        }
    }

    /// <summary>
    /// For each environment in the sequence, reads a chunk list from the low-end folder on low-end
    /// devices and from the normal folder otherwise. Each line is resolved to a prefab under a
    /// folder named after the environment, and preloadCount copies of each prefab are preloaded.
    /// The run then starts in environment 0 with its piece types registered.
    /// </summary>
    private void PreloadEndlessMode()
    {
        allAvailableEnvPrefabList = new List<List<GameObject>>();
        //fill up list
        foreach (EChunkType type in chunkTypeSequenceForMarathonMode)
        {
            TextAsset marathonChunkList;
            if (DeviceInfo.IsLowEnd())
            {
                marathonChunkList = Resources.Load("LD_MarathonChunks/" + type.ToString(), typeof(TextAsset)) as TextAsset;
            }
            else
            {
                marathonChunkList = Resources.Load("MarathonChunks/" + type.ToString(), typeof(TextAsset)) as TextAsset;
            }

            if (marathonChunkList == null)
            {
                Debug.LogError("marathonChunkList is null");

            }


            string[] prefabLists = marathonChunkList.ToString().Split('\n');


            List<GameObject> availableEnvPrefabList = new List<GameObject>();
            foreach (var prefab in prefabLists)
            {
                if (prefab.Length > 0)
                {
                    var s = prefab.Split('.');
                    // Lines resolve under the chunk type's folder: for a type named T, a line
                    // "Ramp.x" loads "T/Ramp".
                    string prefabpath = type.ToString() + "/";
                    GameObject obj = Resources.Load(prefabpath + s[0]) as GameObject;
                    if (!obj)
                    {
                        Debug.LogError("cant find prefab " + s[0]);
                    }
                    else
                    {
                        availableEnvPrefabList.Add(obj);
                    }
                }
            }

            // A list is added for every environment, even an empty one, so indices stay aligned
            // with chunkTypeSequenceForMarathonMode.
            allAvailableEnvPrefabList.Add(availableEnvPrefabList);
        }

        //preload all prefabs
        for (int x = 0; x < allAvailableEnvPrefabList.Count; x++)
        {
            foreach (var prefab in allAvailableEnvPrefabList[x])
            {
                // Each prefab goes into the pool bucket of its own environment, not into the
                // current chunkType.
                TerrainPool.Instance.Preload(prefab, preloadCount, chunkTypeSequenceForMarathonMode[x]);

                if (MonoSingleton<GameLogic>.Instance.IsStoryMode())
                {
                    PathType ptype = prefab.GetComponent<PathMesh>().m_type;
                    if (dAvailableMeshes.ContainsKey(ptype) == false)
                    {
                        dAvailableMeshes.Add(prefab.GetComponent<PathMesh>().m_type, 5);
                    }
                }
            }
        }


        // Endless runs start in environment 0. Only its piece types become available, and the
        // distance and index counters start from zero, so the first switch goes to index 1.
        if (MonoSingleton<GameLogic>.Instance.IsStoryMode() == false)
        {
            //preload path and assets
            LoadAvailableMeshes(allAvailableEnvPrefabList[0]);
            chunkType = chunkTypeSequenceForMarathonMode[0];
            currentEnvDistance = 0f;
            currentEnvIndex = 0;
            //Reset all things which rely on distance in marathon mode.  This will count as a new env even if it is the same env as last time.
            MonoSingleton<EventProcessManager>.Instance.BroadcastMessage("ResetPowerupSpawnDistance");
            // High-end devices also reset the Ursa data and mark a jungle level, as CheckRules
            // does on an environment switch.
            if (!DeviceInfo.IsLowEnd())
            {
                MonoSingleton<EventProcessManager>.Instance.BroadcastMessage("UrsaSpawnedResetDistanceData");
                MonoSingleton<EventProcessManager>.Instance.IsJungleLevel(true);
            }
        }
        // Cleared so the first GenerateEndlessPiece call is not held back by a pending Split.
        WaitOnTSplit = false;

    }

    /// <summary>
    /// Shuffles every entry after index 0 by drawing from a copy of those entries without
    /// replacement, so environment 0 stays first and each other entry is placed once. With
    /// [A,B,C,D] the copy is [B,C,D] and the first draw is B or C; the last pass, with one entry
    /// left, gets Range(1,1), which is 1, and takes that entry.
    /// </summary>
    private void RamdomizeEnvironmentSequence()
    {
        List<EChunkType> eChunkList = new List<EChunkType>();

        for (int i = 1; i < chunkTypeSequenceForMarathonMode.Count; i++)
        {
            eChunkList.Add(chunkTypeSequenceForMarathonMode[i]);
        }

        int eListcount;
        if (DeviceInfo.IsSD())
        {
            eListcount = 2;
        }
        else
        {
            eListcount = chunkTypeSequenceForMarathonMode.Count;
        }

        for (int i = 1; i < chunkTypeSequenceForMarathonMode.Count; i++)
        {
            // The int Range excludes the upper bound (and gives 1 when Count is 1), so pick is
            // 1..Count-1 and pick-1 is a valid index into the shrinking list.
            int pick = UnityEngine.Random.Range(1, eChunkList.Count);
            Debug.Log("env = " + i + "env = " + eChunkList[pick - 1]);
            chunkTypeSequenceForMarathonMode[i] = eChunkList[pick - 1];
            eChunkList.RemoveAt(pick - 1);
        }
    }



    /// <summary>
    /// Replaces the set of available types with the distinct types of the given prefabs. Any later
    /// pick of a type outside this set is redirected to a Plain piece by GetRandomFromCategory.
    /// </summary>
    private void LoadAvailableMeshes(List<GameObject> list)
    {
        if (dAvailableMeshes != null)
        {
            dAvailableMeshes.Clear();
        }
        foreach (var prefab in list)
        {
            PathType ptype = prefab.GetComponent<PathMesh>().m_type;
            if (dAvailableMeshes.ContainsKey(ptype) == false)
            {
                dAvailableMeshes.Add(prefab.GetComponent<PathMesh>().m_type, 5);
            }
        }
    }

    /// <summary>
    /// Generate a new track when we've finished the current ones
    /// </summary>
    void FixedUpdate()
    {
        // Fires once PassedTracks exceeds TotalSpawned minus 6: with 20 pieces spawned, that means
        // 15 or more. It makes at most one GenerateTrack call per physics step, though one call
        // can spawn several pieces.
        if (TerrainPool.Instance.PassedTracks > TerrainPool.Instance.TotalSpawned - stackSize + 1)
        {
            GenerateTrack();
        }
    }

    /// <summary>
    /// Dispatches by mode. Each call adds one chosen piece plus any fillers or straights the rules
    /// attach to it.
    /// </summary>
    public void GenerateTrack()
    {
        if (MonoSingleton<GameLogic>.Instance.IsStoryMode())
        {
            GenerateStoryPiece();
        }
        else
        {
            GenerateEndlessPiece();
        }
    }

    /// <summary>
    /// Takes the next queued chunk and sets the category from its mesh so SpawnPiece places pickups
    /// for it. It then spawns a piece of the chunk's type and attaches its enemies; once the queue
    /// is empty, calls do nothing.
    /// </summary>
    private void GenerateStoryPiece()
    {
        if (track.Count > 0)
        {
            PathMesh mesh = track[0].Key;
            List<GameObject> enemies = track[0].Value;
            PathType type = mesh.m_type;
            m_eSelectedCategory = mesh.Category;
            track.RemoveAt(0);

            GetPiece(type);

            // File order decides the lane: the first enemy goes left, the second center and the
            // third right; CreateEnemy sets no lane for later ones.
            for (int i = 0; i < enemies.Count; i++)
            {
                CreateEnemy(enemies[i], i);
            }
        }
    }

    /// <summary>
    /// Adds the next endless piece after the most recent one, or the opening run if nothing has
    /// been spawned yet. It does nothing while the objective screen is shown or a Split is pending.
    /// </summary>
    private void GenerateEndlessPiece()
    {
        if (GameBehaviour.isObjectiveScreenOn)
        {
            Debug.Log("objective screen is displayed so return ");
            return;
        }

        if (WaitOnTSplit == true)
        {
            return;
        }

        // On high-end devices in the NovaPrime_Tangredi_J environment, the opening run is
        // Straight_short, ActionSequenceStart, three Straights and ActionSequenceEnd. Because
        // GetPiece adds two Straights after an end piece, three more Straights follow, nine pieces
        // in all. Everywhere else it is five Straights.
        if (currentSpawnedPiece == null)
        {
            //Spawn the start of the track
            if (!DeviceInfo.IsLowEnd() && chunkType == EChunkType.NovaPrime_Tangredi_J)
            {
                GetPiece(PathType.Straight_short);
                GetPiece(PathType.ActionSequenceStart);
            }
            else
            {
                GetPiece(PathType.Straight);
            }
            GetPiece(PathType.Straight);
            GetPiece(PathType.Straight);
            GetPiece(PathType.Straight);
            if (!DeviceInfo.IsLowEnd() && chunkType == EChunkType.NovaPrime_Tangredi_J)
            {
                GetPiece(PathType.ActionSequenceEnd);
            }
            GetPiece(PathType.Straight);

        }
        else
        {
            // The next pick depends on the type of the piece just spawned, read from its
            // PathElement.
            PathType type = currentSpawnedPiece.GetComponent<PathElement>().GetPathType();
            // After a FreeFallEnd, two more Straights are laid and the rules run as if a Straight
            // came last, so CheckRules skips its end-piece branch.
            if (type == PathType.FreeFallEnd)
            {
                GetPiece(PathType.Straight);
                GetPiece(PathType.Straight);
                type = PathType.Straight;
            }
            PathType ntype = CheckRules(type);
            PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
            // A FreeFallRockDoor pick becomes FreeFallRockUp unless the last level played is
            // eMarathonChapter5. The swap happens after CheckRules, so the free-fall counter has
            // already been decremented for it.
            if (ntype == PathType.FreeFallRockDoor && playerProfile.LastLevelPlayed != ELevels.eMarathonChapter5)
            {
                GetPiece(PathType.FreeFallRockUp);
            }
            else
            {
                GetPiece(ntype);
            }
        }
    }

    /// <summary>
    /// Picks the next PathType from the previous one, checking in order: a Split, an end piece, an
    /// active sequence, the drop zone, a rule-manager override, an environment switch, and finally
    /// a weighted random pick. The first match wins, so an active sequence holds off drop-zone
    /// picks and environment switches until it ends.
    /// </summary>
    private PathType CheckRules(PathType type)
    {
        // The Split piece was the last one spawned, so GetStraightAfterSplit can still undo its
        // advance and move the cursor to the exit chosen by SplitTDirection.
        if (type == PathType.Split)
        {
            GetStraightAfterSplit();
            m_eSelectedCategory = EPathCategory.Plain;
            m_eSelectedType = PathType.Straight;
            return m_eSelectedType;
        }
        // The category is set to Plain so the following Straight gets plain-category pickups in
        // SpawnPiece.
        if (type == PathType.SideViewEnd ||
            type == PathType.FreeFallEnd ||
            type == PathType.SplitPathEnd)
        {
            m_eSelectedCategory = EPathCategory.Plain;
            m_eSelectedType = PathType.Straight;
            return m_eSelectedType;
        }

        // A sequence continues only while its category is selected and its flag is set. The flag
        // is cleared when the end piece is returned, so the call after that falls through to the
        // checks below.
        if (m_eSelectedCategory == EPathCategory.Sideview && m_bSideViewPath)
        {
            return GetSideViewRandomPiece();
        }

        if (m_eSelectedCategory == EPathCategory.Freefall && m_bFreeFallPath)
        {
            return GetFreeFallRandomPiece(type);
        }

        if (m_eSelectedCategory == EPathCategory.SplitPath && m_bSplitPath)
        {
            return GetSplitPathRandomPiece(type);
        }

        if (m_eSelectedCategory == EPathCategory.ActionSequence && m_bActionSequence)
        {
            return GetActionSequenceRandomPiece();
        }

        if (m_eSelectedCategory == EPathCategory.Zipline && m_bZipLine)
        {
            return GetZipLinePiece(type);
        }

        // Drop-zone picks draw from a weight table in which WallRun replaces Turn and SplitPath.
        if (LevelRulesManager.Instance.DropZoneActive == true)
        {
            return GetRandomPieceDuringDropZone();
        }

        // A non-None result from the rule manager overrides the random pick.
        PathType npType = LevelRulesManager.Instance.ProcessRules(m_eSelectedCategory);
        if (npType != PathType.None)
        {
            return npType;
        }

        //to prevent jungle env from being spawned in low end (due to low end texture problem) - so only jungle env is available in a new env setup
        if (!DeviceInfo.IsLowEnd() && currentEnvDistance > chunkTypeDistanceForMarathonMode)
        {
            // The distance resets whenever this check passes, even if the next entry is the same
            // environment type. In that case nothing switches, and the pick falls through to
            // GetRandomPiece.
            currentEnvDistance = 0;
            currentEnvIndex++;
            int index = currentEnvIndex % chunkTypeSequenceForMarathonMode.Count;
            EChunkType newChunkType = chunkTypeSequenceForMarathonMode[index];
            if (chunkType != newChunkType)
            {
                chunkType = newChunkType;
                // From here on, picks the new environment cannot build fall back to Plain. The
                // first piece of the new environment is a Straight.
                LoadAvailableMeshes(allAvailableEnvPrefabList[index]);
                currentEnvDistance = 0;
                m_eSelectedCategory = EPathCategory.Plain;
                m_eSelectedType = PathType.Straight;
                Debug.Log("Starting JUNGLE ENV Request To Reset URSA Counter");
                MonoSingleton<EventProcessManager>.Instance.BroadcastMessage("UrsaSpawnedResetDistanceData");
                MonoSingleton<EventProcessManager>.Instance.IsJungleLevel(true);

                return m_eSelectedType;
            }
        }

        return GetRandomPiece();
    }

    /// <summary>
    /// Returns the first active transform whose name contains the given text, searching depth-first
    /// from parent itself. An inactive node hides its whole subtree, and null means there is no
    /// match.
    /// </summary>
    public static Transform FindTransform(Transform parent, string name)
    {
        return FindTransformRec(parent, name);
    }

    static Transform FindTransformRec(Transform parent, string name)
    {
        // Checked before the name, so an inactive node returns null even when its own name
        // matches.
        if (!parent.gameObject.activeSelf)
        {
            return null;
        }

        if (parent.name.Contains(name))
        {
            return parent;
        }

        int childCount = parent.childCount;
        Transform res = null;
        for (int i = 0; i < childCount; ++i)
        {
            res = LevelGenerator.FindTransformRec(parent.GetChild(i), name);
            if (res != null) break;
        }

        return res;
    }

    /// <summary>
    /// Continues a zipline. Right after Zip_Start it lays two Zip_Straight fillers, then returns a
    /// random EPathZipline piece while the counter lasts, or Zip_End once it reaches zero. With a
    /// length of 5, the run is Zip_Start, the two fillers, five random pieces, then Zip_End.
    /// </summary>
    private PathType GetZipLinePiece(PathType type)
    {
        if (type == PathType.Zip_Start)
        {
            // These two spawn before the returned piece. Because the category is Zipline,
            // SpawnPiece activates one random obstacle on each.
            SpawnPiece(PathType.Zip_Straight);
            SpawnPiece(PathType.Zip_Straight);
        }

        if (m_iZipLineLength > 0)
        {
            Array types = Enum.GetValues(typeof(EPathZipline));
            // The cast maps by integer value, so each EPathZipline member must have the same
            // number as the PathType it stands for; Next(n) gives 0..n-1, a uniform index into the
            // members.
            m_eSelectedType = (PathType)(int)types.GetValue(m_random.Next(types.Length));
            m_iZipLineLength--;
            Debug.Log("m_eSelectedType:" + m_eSelectedType + " - length:" + m_iZipLineLength);
        }
        else
        {
            m_eSelectedType = PathType.Zip_End;
            m_bZipLine = false;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// Works like the zipline countdown but with no fillers: one random EPathSideView piece per
    /// call while the counter is positive, then SideViewEnd, which also clears the flag.
    /// </summary>
    private PathType GetSideViewRandomPiece()
    {
        if (m_iChosenSideViewLength > 0)
        {

            Array types = Enum.GetValues(typeof(EPathSideView));
            m_eSelectedType = (PathType)(int)types.GetValue(m_random.Next(types.Length));
            m_iChosenSideViewLength--;
        }
        else
        {
            m_eSelectedType = PathType.SideViewEnd;
            m_bSideViewPath = false;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// Like the zipline: two FreeFallRockFree fillers right after FreeFallStart, then random
    /// EPathFreeFall pieces until the counter reaches zero and FreeFallEnd is returned.
    /// </summary>
    private PathType GetFreeFallRandomPiece(PathType type)
    {
        if (type == PathType.FreeFallStart)
        {
            SpawnPiece(PathType.FreeFallRockFree);
            SpawnPiece(PathType.FreeFallRockFree);
        }

        if (m_iChosenFreeFallLength > 0)
        {
            Array types = Enum.GetValues(typeof(EPathFreeFall));
            m_eSelectedType = (PathType)(int)types.GetValue(m_random.Next(types.Length));
            m_iChosenFreeFallLength--;
            Debug.Log("m_eSelectedType:" + m_eSelectedType + " - m_iChosenFreeFallLength:" + m_iChosenFreeFallLength);
        }
        else
        {
            m_eSelectedType = PathType.FreeFallEnd;
            m_bFreeFallPath = false;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// The rule manager chooses each split-path piece from the previous type, and turns are then
    /// limited so that no more than two turns in a row go the same way.
    /// </summary>
    private PathType GetSplitPathRandomPiece(PathType prevType)
    {
        if (m_iChosenSplitPathLength > 0)
        {
            m_eSelectedType = LevelRulesManager.Instance.CheckRuleForSplitPath(prevType);
            if ((m_eSelectedType == PathType.SplitPathTurnLeft) || (m_eSelectedType == PathType.SplitPathTurnRight))
            {
                if (m_eSelectedType == m_previousTurn)
                {
                    // Trace: Left (counter 0), Left (counter 1), then a third Left would make 2,
                    // so it becomes Right and the counter resets. Non-turn pieces between turns do
                    // not break the count.
                    m_consecutiveTurns++;
                    if (m_consecutiveTurns > 1)
                    {
                        m_consecutiveTurns = 0;
                        if (m_eSelectedType == PathType.SplitPathTurnLeft)
                        {
                            m_eSelectedType = PathType.SplitPathTurnRight;
                        }
                        else
                        {
                            m_eSelectedType = PathType.SplitPathTurnLeft;
                        }
                    }
                }
                else
                {
                    m_consecutiveTurns = 0;
                }
                m_previousTurn = m_eSelectedType;
            }
            // The counter drops for every piece, turn or not, so the drawn length counts every
            // piece of the section.
            m_iChosenSplitPathLength--;
        }
        else
        {
            m_eSelectedType = PathType.SplitPathEnd;
            m_bSplitPath = false;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// The same countdown, with EPathActionSequence pieces and ActionSequenceEnd. SpawnPiece adds
    /// no powerups, cards or coins while the category is ActionSequence.
    /// </summary>
    private PathType GetActionSequenceRandomPiece()
    {
        if (m_iChosenActionSequenceLength > 0)
        {

            Array types = Enum.GetValues(typeof(EPathActionSequence));
            m_eSelectedType = (PathType)(int)types.GetValue(m_random.Next(types.Length));
            m_iChosenActionSequenceLength--;

            Debug.Log("m_eSelectedType:" + m_eSelectedType + " - m_iChosenActionSequenceLength:" + m_iChosenActionSequenceLength);
        }
        else
        {
            m_eSelectedType = PathType.ActionSequenceEnd;
            m_bActionSequence = false;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// Draws one of seven weighted categories, then a piece from it through GetRandomFromCategory,
    /// which may start a sequence or fall back to Plain.
    /// </summary>
    private PathType GetRandomPiece()
    {
        Dictionary<EPathCategory, int> dict = new Dictionary<EPathCategory, int>()
        {
            {EPathCategory.Plain, plainPercent},
            {EPathCategory.PlainRamp, plainRampPercent},
            {EPathCategory.Obstacle, obstaclePercent},
            {EPathCategory.ObstacleKill, obstacleKillPercent},
            {EPathCategory.Turn, turnPercent},
            {EPathCategory.Enemy, enemyPercent},
            {EPathCategory.SplitPath, splitPathPercent}
        };

        // roll falls in 0..sum inclusive, and the first category whose running total reaches roll
        // wins. With all seven weights at 1, roll is 0..7; both 0 and 1 give Plain, and 7 gives
        // SplitPath. If every weight is 0, no category is picked, the category stays None, and
        // GetRandomFromCategory logs an error.
        int roll = m_random.Next(dict.Values.Sum() + 1);
        int total = 0;
        m_eSelectedCategory = EPathCategory.None;

        foreach (KeyValuePair<EPathCategory, int> item in dict)
        {
            // A zero weight skips its category, so it can never win, even when roll is 0.
            if (item.Value == 0) continue;

            total = total + item.Value;

            if (total >= roll)
            {
                m_eSelectedCategory = item.Key;
                break;
            }
        }

        m_eSelectedType = GetRandomFromCategory(m_eSelectedCategory);

        // While the Split is pending, GenerateEndlessPiece adds nothing. Once generation resumes,
        // CheckRules continues from the exit named by SplitTDirection.
        if (m_eSelectedType == PathType.Split)
        {
            WaitOnTSplit = true;
        }

        return m_eSelectedType;
    }

    /// <summary>
    /// Uses the same weighted draw as GetRandomPiece over six categories. With all weights at 1,
    /// roll is 0..6 and WallRun wins only on 6.
    /// </summary>
    private PathType GetRandomPieceDuringDropZone()
    {
        Dictionary<EPathCategory, int> dict = new Dictionary<EPathCategory, int>()
        {
            {EPathCategory.Plain, plainPercent},
            {EPathCategory.PlainRamp, plainRampPercent},
            {EPathCategory.Obstacle, obstaclePercent},
            {EPathCategory.ObstacleKill, obstacleKillPercent},
            {EPathCategory.Enemy, enemyPercent},
            {EPathCategory.WallRun, wallRunPercent}
        };

        int roll = m_random.Next(dict.Values.Sum() + 1);
        int total = 0;
        m_eSelectedCategory = EPathCategory.None;

        foreach (KeyValuePair<EPathCategory, int> item in dict)
        {
            if (item.Value == 0) continue;

            total = total + item.Value;

            if (total >= roll)
            {
                m_eSelectedCategory = item.Key;
                break;
            }
        }

        m_eSelectedType = GetRandomFromCategory(m_eSelectedCategory);

        if (m_eSelectedType == PathType.Split)
        {
            WaitOnTSplit = true;
        }

        return m_eSelectedType;
    }


    /// <summary>
    /// Turns a category into a piece type. Plain, Obstacle, Turn, PlainRamp, ObstacleKill and
    /// WallRun pick a uniform member of their enum, and Enemy always gives PathRobot. Sequence
    /// categories return their start piece and set the counter and flag that CheckRules follows
    /// afterwards. If the environment cannot build the result, the method retries with Plain.
    /// </summary>
    public PathType GetRandomFromCategory(EPathCategory cat)
    {
        m_eSelectedCategory = cat;
        Array types;

        PathType type = PathType.None;
        switch (cat)
        {
            case EPathCategory.Plain:
                types = Enum.GetValues(typeof(EPathPlain));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            case EPathCategory.Obstacle:
                types = Enum.GetValues(typeof(EPathObstacle));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            case EPathCategory.Turn:
                types = Enum.GetValues(typeof(EPathTurn));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            case EPathCategory.PlainRamp:
                types = Enum.GetValues(typeof(EPathPlainRamp));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            case EPathCategory.ObstacleKill:
                types = Enum.GetValues(typeof(EPathObstacleKill));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            case EPathCategory.Sideview:
                type = PathType.SideViewStart;
                // The int overload of Range excludes its upper bound, hence the +1: Min 5 and Max
                // 10 give 5..10.
                m_iChosenSideViewLength = UnityEngine.Random.Range(MinSideViewLength, MaxSideViewLength + 1);
                Debug.Log("Chosen side view SIZE:" + m_iChosenSideViewLength);
                m_bSideViewPath = true;
                break;
            case EPathCategory.Freefall:
                type = PathType.FreeFallStart;
                m_iChosenFreeFallLength = UnityEngine.Random.Range(MinFreeFallLength, MaxFreeFallLength + 1);
                Debug.Log("Chosen FreeFall SIZE:" + m_iChosenFreeFallLength);
                m_bFreeFallPath = true;
                break;
            case EPathCategory.Enemy:
                type = PathType.PathRobot;
                break;
            case EPathCategory.SplitPath:
                type = PathType.SplitPathStart;
                m_iChosenSplitPathLength = UnityEngine.Random.Range(MinSplitPathLength, MaxSplitPathLength + 1);
                Debug.Log("Chosen SplitPath SIZE:" + m_iChosenSplitPathLength);
                m_bSplitPath = true;
                break;
            case EPathCategory.ActionSequence:
                // The progression flag is set before the availability check, so it stays set even
                // if the start piece is then replaced by a Plain piece.
                MonoSingleton<PlayerProgressionManager>.Instance.HasActionSequence = true;
                type = PathType.ActionSequenceStart;
                m_iChosenActionSequenceLength = UnityEngine.Random.Range(MinActionSequenceLength, MaxActionSequenceLength + 1);
                Debug.Log("Chosen Action Sequence SIZE:" + m_iChosenActionSequenceLength);
                m_bActionSequence = true;
                break;
            case EPathCategory.Zipline:
                type = PathType.Zip_Start;
                m_iZipLineLength = UnityEngine.Random.Range(MinZipLineLength, MaxZipLineLength + 1);
                m_bZipLine = true;
                break;
            case EPathCategory.WallRun:
                types = Enum.GetValues(typeof(EPathWallRun));
                type = (PathType)(int)types.GetValue(m_random.Next(types.Length));
                break;
            default:
                type = PathType.None;
                break;
        }
        // A None result also reaches the availability check below and, if None is not registered,
        // falls back to Plain.
        if (type == PathType.None)
        {
            Debug.LogError("Cant find a path type from the chosen category!" + cat);
        }

        // A missing type clears the zipline, action, split and free-fall flags, so CheckRules does
        // not continue a sequence whose start was never placed; the recursive call then draws
        // again from Plain.
        if (TypeDoesntExist(type))
        {
            m_eSelectedCategory = EPathCategory.Plain;
            return (GetRandomFromCategory(m_eSelectedCategory));
        }

        return type;
    }



    #region Spawn Methods
    private bool TypeDoesntExist(PathType type)
    {
        if (!dAvailableMeshes.ContainsKey(type))
        {
            m_bZipLine = false;
            m_bActionSequence = false;
            m_bSplitPath = false;
            m_bFreeFallPath = false;
            Debug.LogWarning("This environment doesnt have this piece :" + type);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Spawns the piece. In endless mode only, two Straights follow any sequence end piece, so the
    /// next pick comes after them.
    /// </summary>
    private void GetPiece(PathType type)
    {
        SpawnPiece(type);
        if (MonoSingleton<GameLogic>.Instance.IsStoryMode())
        {
            return;
        }

        //Spawn a straight after powerup changes in env for JUNGLE free roam
        if (type == PathType.Zip_End || type == PathType.ActionSequenceEnd || type == PathType.FreeFallEnd ||
            type == PathType.SideViewEnd || type == PathType.SplitPathEnd)
        {
            SpawnPiece(PathType.Straight);
            SpawnPiece(PathType.Straight);
        }

    }

    /// <summary>
    /// Places one pooled piece at the cursor, links it from the previous piece and advances the
    /// cursor by the piece's exit offset and turn. It then adds obstacles, pickups, enemies or a
    /// gem before passing the piece to TerrainPool.UpdateTrack.
    /// </summary>
    private void SpawnPiece(PathType type)
    {
        GameObject piece = TerrainPool.Instance.Spawn(type);
        if (piece == null)
        {
            Debug.LogError("Could not find piece of type: " + type);
        }
        piece.name = "Path" + TerrainPool.Instance.TotalSpawned;
        piece.transform.position = endPos;
        piece.transform.rotation = endRotation;
        previousTransform = currentTransform;

        if (currentSpawnedPiece)
            currentSpawnedPiece.GetComponent<PathElement>().nextChunk = piece;
        currentSpawnedPiece = piece;
        currentTransform = currentSpawnedPiece.transform;

        prevPos = piece.GetComponent<PathElement>().bounds;
        prevRotation = Quaternion.Euler(piece.GetComponent<PathElement>().rotation);

        // The offset is rotated into world space before the turn is applied. At the origin facing
        // +z, a piece with bounds (0,0,30) and rotation (0,90,0) puts the next origin at (0,0,30),
        // turned 90° about y; a second identical piece then lands at (30,0,30).
        endPos += endRotation * prevPos;
        endRotation *= prevRotation;

        if (type == PathType.FreeFallStart || type == PathType.FreeFallEnd)
        {
            endPos.y += FreeFallChunkOffset;
        }

        currentSpawnedPiece.GetComponent<PathSpline>().ConfigPaths();

        // On SD devices, the first active descendant whose name contains FX_G is hidden; only one
        // is found per piece.
        if (DeviceInfo.IsSD())
        {
            Transform FXG = FindTransform(piece.transform, "FX_G");
            if (FXG)
            {
                FXG.gameObject.SetActive(false);
            }
        }
        // Only Zip_Straight pieces in the Zipline category get an obstacle. The three lane arrays
        // are merged into one list and one entry is activated, so with two left, one right and
        // none in the center, each of the three is equally likely.
        if (m_eSelectedCategory == EPathCategory.Zipline && type == PathType.Zip_Straight)
        {
            GameObject[] obsLeftArray = currentSpawnedPiece.GetComponentInChildren<PathMesh>().ZiplineObstacleLeft;
            GameObject[] obsRightArray = currentSpawnedPiece.GetComponentInChildren<PathMesh>().ZiplineObstacleRight;
            GameObject[] obsCenterArray = currentSpawnedPiece.GetComponentInChildren<PathMesh>().ZiplineObstacleCenter;
            List<GameObject> obsList = new List<GameObject>();
            foreach (GameObject obsL in obsLeftArray)
            {
                obsList.Add(obsL);
            }
            foreach (GameObject obsR in obsRightArray)
            {
                obsList.Add(obsR);
            }
            foreach (GameObject obsC in obsCenterArray)
            {
                obsList.Add(obsC);
            }

            if (obsList.Count > 0)
            {
                int randomObsIdx = UnityEngine.Random.Range(0, obsList.Count);
                obsList[randomObsIdx].SetActive(true);
            }
        }

        PathElement element = currentSpawnedPiece.GetComponent<PathElement>();

        // Action-sequence pieces get no powerups, cards or coins. Otherwise a powerup is tried
        // first, in endless mode and only while bPowerUpSpawned is set, and placing one restarts
        // the powerup distance. Coins are added only when AddCard returns false.
        if (m_eSelectedCategory != EPathCategory.ActionSequence)
        {
            if (!MonoSingleton<GameLogic>.Instance.IsStoryMode() && MonoSingleton<EventProcessManager>.Instance.bPowerUpSpawned == true)
            {
                bool IsPowerupSpawned = element.AddPowerups(previousTransform, currentSpawnedPiece.transform, m_eSelectedCategory);
                if (IsPowerupSpawned)
                {
                    MonoSingleton<EventProcessManager>.Instance.ResetPowerupSpawnDistance();
                }
            }

            bool cardSpawn = element.AddCard(previousTransform, currentSpawnedPiece.transform, m_eSelectedCategory);
            if (!cardSpawn)
            {

                element.AddCoins(previousTransform, currentSpawnedPiece.transform, m_eSelectedCategory);
            }
        }

        if (!MonoSingleton<GameLogic>.Instance.IsStoryMode())
        {
            // Endless robot pieces get a random enemy here; story enemies come from the chunk list
            // through CreateEnemy.
            if (type == PathType.PathRobot || type == PathType.PathRobot_short)
            {
                element.SpawnRandomEnemy();
            }
        }

        // Gems go only on End pieces that pass CheckForBonusGem.
        if (CheckForBonusGem(type))
        {
            element.AddGem(previousTransform, currentSpawnedPiece.transform, m_eSelectedCategory);
        }

        TerrainPool.Instance.UpdateTrack(currentSpawnedPiece, stackSize);
    }

    /// <summary>
    /// Must run right after its chunk is spawned, since it uses currentSpawnedPiece. It
    /// instantiates a new enemy as a child of that piece, aligned with it and 2.5 units along its
    /// local z, and registers the enemy with the piece.
    /// </summary>
    private void CreateEnemy(GameObject enemy, int position)
    {
        if (enemy == null)
        {
            return;
        }
        GameObject obj = Instantiate(enemy) as GameObject;
        obj.transform.parent = currentSpawnedPiece.transform;
        obj.transform.rotation = currentSpawnedPiece.transform.rotation;
        obj.name = "Enemy";
        obj.tag = "Untagged";

        float left = currentSpawnedPiece.GetComponent<PathInfo>().m_LeftSideOffset;
        float right = currentSpawnedPiece.GetComponent<PathInfo>().m_RightSideOffset;
        float center = currentSpawnedPiece.GetComponent<PathInfo>().m_CenterSideOffset;

        // Positions 0, 1 and 2 use the left, center and right offsets from PathInfo; any higher
        // position keeps the local position it got when it was parented.
        if (position == 0)
        {
            obj.transform.localPosition = new Vector3(left, 0, 2.5f);
        }
        else if (position == 1)
        {
            obj.transform.localPosition = new Vector3(center, 0, 2.5f);
        }

        if (position == 2)
        {
            obj.transform.localPosition = new Vector3(right, 0, 2.5f);
        }
        currentSpawnedPiece.GetComponent<PathElement>().AddEnemy(obj);
    }

    //We need to calculate and save the previous bounds/rotation and then assign it to the current after.
    private void GetStraightAfterSplit()
    {
        // Undoes the last advance in reverse order: first it removes the split piece's turn, then
        // it subtracts the piece's offset rotated by the restored rotation, which puts the cursor
        // back at the split piece's own origin.
        endRotation *= Quaternion.Inverse(prevRotation);
        endPos -= endRotation * prevPos;

        // currentSpawnedPiece is still the Split piece here, so the left exit uses its bounds and
        // rotation. Every other direction, None included, uses its split bounds and split
        // rotation.
        if (SplitTDirection == PathType.TurnLeft)
        {
            endPos += endRotation * currentSpawnedPiece.GetComponent<PathElement>().bounds;
            endRotation *= Quaternion.Euler(currentSpawnedPiece.GetComponent<PathElement>().rotation);
        }
        else
        {
            endPos += endRotation * currentSpawnedPiece.GetComponent<PathElement>().splitBounds;
            endRotation *= Quaternion.Euler(currentSpawnedPiece.GetComponent<PathElement>().splitRotation);
        }
    }
    #endregion
    #region Story Mode Gem
    /// <summary>
    /// True only for an End piece when the last level played is level 4 of chapters 1 to 5 and that
    /// level's gem reward reads 0.
    /// </summary>
    private bool CheckForBonusGem(PathType type)
    {
        PlayerProfile playerProfile = SaveGameManager.Instance.PlayerSlot;
        if (type == PathType.End)
        {
            if (playerProfile.LastLevelPlayed == ELevels.eChapter1Level4 ||
                playerProfile.LastLevelPlayed == ELevels.eChapter2Level4 ||
                playerProfile.LastLevelPlayed == ELevels.eChapter3Level4 ||
                playerProfile.LastLevelPlayed == ELevels.eChapter4Level4 ||
                playerProfile.LastLevelPlayed == ELevels.eChapter5Level4)
            {
                if (playerProfile.GetLevelsGemReward(playerProfile.LastLevelPlayed) == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Loads four far lightmaps, indices 0 to 3, from the low-end or normal folder and installs
    /// them as the scene's lightmaps. Only index 0 is checked for a missing texture, and any other
    /// missing one stays null in the array.
    /// </summary>
    void SetLightmaps()
    {
        var lightmaps = new LightmapData[4];
        for (int i = 0; i < lightmaps.Length; i++)
        {
            lightmaps[i] = new LightmapData();
            if (DeviceInfo.IsLowEnd())
            {
                lightmaps[i].lightmapFar = (Texture2D)Resources.Load("LD_LightMaps/LightmapFar-" + i, typeof(Texture2D));
            }
            else
            {
                lightmaps[i].lightmapFar = (Texture2D)Resources.Load("LightMaps/LightmapFar-" + i, typeof(Texture2D));
            }
        }

        if (lightmaps[0].lightmapFar == null)
        {
            Debug.LogError("No Lighmap found");
        }
        LightmapSettings.lightmaps = lightmaps;
    }
}
