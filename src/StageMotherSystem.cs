/*
 * Streams a city level as a grid of tiles, tilesX per row with rows advancing along world z, and
 * spawns enemies row by row. Awake stores the singleton and calls BuildStage, which appends
 * blueprint tiles to stageData and starts the LoadLevel coroutine; that coroutine builds the
 * tiles, records location markers and then hides every tile. Once TeleportThis sets CityMode,
 * Update queues render jobs for rows ahead of the center transform and delete jobs for rows the
 * Scanwall has passed. UpdateJobQueue then runs those jobs one at a time, so rendering a row (and
 * rolling enemies into its spawn rects) is spread over frames. StageData wraps one tile's prefab
 * choice, placement and child tiles, and BoundsCoord is a spawn rectangle positioned relative to
 * its tile.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

/// <summary>
/// One queued unit of row work: render or delete the tiles of row lineIndex; jobs sit in
/// StageMotherSystem.processingQueue and run first in, first out.
/// </summary>
public class ProcessingOrder {
    public enum JobType {
        Render,
        Delete
    }

    public ProcessingOrder.JobType jobType;
    public int lineIndex;

    public ProcessingOrder(ProcessingOrder.JobType jobType, int lineIndex) {
        this.jobType = jobType;
        this.lineIndex = lineIndex;
    }

    
}

/// <summary>
/// Singleton kept in instance by Awake; several static helpers return a default when instance is
/// null, while others require it.
/// </summary>
public class StageMotherSystem : MonoBehaviour {

    
    public bool placeEnemies = true;
    public int tilesY = 16;
    public int tilesX = 3;
    /// <summary>
    /// Row q sits at z = q * tileSize, 12 units by default, in the render, delete, location and
    /// money math.
    /// </summary>
    public static float tileSize = 12f;
    public static StageMotherSystem instance;
    public static int scoreBest = 0;
    /// <summary>
    /// Highest row already queued for rendering; -1 means none, so the first streaming Update
    /// queues rows 0 to 3.
    /// </summary>
    int lastRendered = -1;
    public bool isFullRun;
    public Vector2 startingBuilding = new Vector2(0, 0);
    /// <summary>
    /// Each top-up queues renderLength - 1 rows, and one fires while the center's row exceeds
    /// lastRendered - renderLength.
    /// </summary>
    const int renderLength = 5;
    public int episodeIndex;
    public int randomizedIndex;
    internal int scoreCurrent;
    StageData[] stageData;
    int yIndex;
    /// <summary>
    /// Next row to delete; it rises by one each time the Scanwall passes the end of that row.
    /// </summary>
    int lastDeleted;
    internal Transform playerTransform;
    public static StageData mainStageData;
    public Transform centerTransform;
    int centerX;
    int centerY;
    bool isRenderingCity = true;
    public int renderRange = 16;

    public static bool CityMode = false;
    
    public Camera startCamera;
    /// <summary>
    /// Accumulated spawn probability, raised 0.35 per eligible row and lowered 0.5 per spawn, so it
    /// can exceed 1 and force a spawn.
    /// </summary>
    float enemyCreationChance;
    /// <summary>
    /// Budget carried across rows: it grows per spawn and shrinks by each created enemy's value, so
    /// leftover or debt carries into the next wave.
    /// </summary>
    float enemyMoney;

    /// <summary>
    /// Appended to by RenderLine and DeleteLine and consumed from index 0 by UpdateJobQueue, so
    /// jobs run in the order Update queued them.
    /// </summary>
    List<ProcessingOrder> processingQueue = new List<ProcessingOrder>();
    public Blueprint[] bluepringQueue;
    int locind;
    /// <summary>
    /// During LoadLevel, rows with q above this are hidden right after being built; rows 0 to 5
    /// keep their state from the first Render call.
    /// </summary>
    int renderLomit = 5;

    /// <summary>
    /// Falls back to the origin outside city mode; inside city mode instance must be set.
    /// </summary>
    internal static Vector3 GetCurrentCenter()
    {
        if (CityMode) {
            return instance.centerTransform.position;
        }
        return Vector3.zero;
    }
    bool debugSpawnRects = true;

    internal bool IsLoading()
    {
        return isLoading;
    }

    public static bool isLoading = false;
    internal static float GetMoneyAtPos(Vector3 position)
    {
        if (!instance) {
            return 5000;
        }
        // Divides z by the stage length, counting rows as Length / 3 in integer division. Example:
        // 48 tiles give 16 rows and 192 units; z 96 gives 0.5, so episodeIndex 2 yields 200 + 100
        // * (0.5 / 3) ≈ 216.7. Without an instance the fixed 5000 is returned.
        float ratio = (position.z) / ((instance.stageData.Length / 3) * tileSize + 0);
        return instance.episodeIndex * 100 + 100 * (ratio / 3f);
    }

    /// <summary>
    /// Copies the start camera's rotation onto the object now and on each of the next two frames,
    /// since yield return 0 waits one frame, so a rotation set elsewhere during those frames is
    /// overwritten. It only runs when started with StartCoroutine.
    /// </summary>
    public System.Collections.IEnumerator HoldStartRotation(GameObject gameObject)
    {
        gameObject.transform.rotation = instance.startCamera.transform.rotation;
        yield return 0;
        gameObject.transform.rotation = instance.startCamera.transform.rotation;
        yield return 0;
        gameObject.transform.rotation = instance.startCamera.transform.rotation;
    }

    /// <summary>
    /// Empty without an instance or outside city mode; calling GetScore here also updates
    /// scoreCurrent.
    /// </summary>
    internal static string GetScoreText()
    {
        if (instance == null || !CityMode) {
            return "";
        }
        return "score: " + instance.GetScore() + "\nbest: " + scoreBest;
    }


    /// <summary>
    /// Makes the object both playerTransform and centerTransform, so scoring and row streaming
    /// follow it, parents it under this system and puts the player one unit above the start camera.
    /// Setting CityMode last turns on Update's streaming. Requires instance, an ActorCC on the
    /// object and MainPlayer.instance.
    /// </summary>
    internal static void TeleportThis(GameObject gameObject)
    {
        instance.playerTransform = gameObject.transform;
        instance.startCamera.gameObject.SetActive(false);
        instance.centerTransform = gameObject.transform;
        gameObject.transform.parent = instance.transform;
        gameObject.transform.rotation = instance.startCamera.transform.rotation;
        gameObject.GetComponent<ActorCC>().ResetGeneralAndDirection();
        MainPlayer.instance.SetPosition(instance.startCamera.transform.position + Vector3.up * 1);
        // The counter is read with GetInt and written back with AddFloat under the same key, one
        // more per entry.
        CurrentSaveData.AddFloat(Tagmap.NUM_CITY_ENTERED, CurrentSaveData.GetInt(Tagmap.NUM_CITY_ENTERED, 0) + 1);
        CityMode = true;
    }


    /// <summary>
    /// The best score is reloaded from save data on each call, with the static value as fallback,
    /// and only a strictly higher score is saved. Example: 120 against a stored 100 gives "Meters
    /// advanced: 120(New Best)".
    /// </summary>
    internal string GetDeathScreenDescription()
    {
        int scoreNow = instance.GetScore();
        string desc = "Meters advanced: " + scoreNow;
        scoreBest = CurrentSaveData.GetInt("BestWalkScore", scoreBest);
        if (scoreNow > scoreBest) {
            desc += "(New Best)";
            scoreBest = scoreNow;
            CurrentSaveData.AddFloat("BestWalkScore", scoreNow);
        } else {
            desc += "(Best: " + scoreBest + ")";
        }
        return desc;
    }

    internal int GetScore()
    {
        // Ceiling of the z gap from the start camera; scoreCurrent only rises, so walking back
        // never lowers the score. Example: camera z 10 and player z 45.2 give 36.
        int dist = Mathf.CeilToInt((this.playerTransform.position.z - startCamera.transform.position.z));
        if (dist > scoreCurrent) {
            scoreCurrent = dist;
        }
        return scoreCurrent;

    }

    /// <summary>
    /// Pauses or resumes only the queueing of render jobs; Scanwall deletion and the job queue keep
    /// running.
    /// </summary>
    internal static void ResumeCityGen(bool resume)
    {
        if (!instance) {
            return;
        }
        instance.isRenderingCity = resume;
    }

    /// <summary>
    /// Updates only the in-memory best, not save data, then leaves city mode and destroys this
    /// object together with everything still parented under it. Requires instance to be set.
    /// </summary>
    internal static void CloseCity()
    {
        if (instance.scoreCurrent > scoreBest) {
            scoreBest = instance.scoreCurrent;
            Debug.Log("congrats, new score!");
        }
        CityMode = false;
        GameObject.Destroy(instance.gameObject);
        instance = null;
    }

    private void Awake()  {
        // instance is set before BuildStage because tiles built during loading parent themselves
        // to instance.transform.
        instance = this;
        BuildStage();
    }

    private void Start() {
    }

    void BuildNextLevels()
    {
        BuildStage();
    }

    void RenderLine(int y)
    {
        processingQueue.Add(new ProcessingOrder(ProcessingOrder.JobType.Render, y));
    }

    void DeleteLine(int y)
    {
        processingQueue.Add(new ProcessingOrder(ProcessingOrder.JobType.Delete, y));
    }

    /// <summary>
    /// Shows every tile of row y at indices tilesX * y + x, e.g. tilesX 3 and y 5 cover 15 to 17. A
    /// row that runs past the end returns before the enemy roll, so CreateEnemiesAt only sees rows
    /// whose indices are all in range.
    /// </summary>
    void JobRenderLine(int y)
    {
        for (int x = 0; x < tilesX; x++) {
            bool shouldRender = true;
            int index = tilesX * y + x;
            if (index >= stageData.Length) {
                return;
            }
            if (stageData[index] != null) {
                stageData[index].Render(shouldRender);
            }
        }
        CreateEnemiesAt(y);
    }
    /// <summary>
    /// Destroys each existing tile of row y; indices past the end are skipped rather than ending
    /// the loop.
    /// </summary>
    void JobDeleteLine(int y)
    {
        for (int x = 0; x < tilesX; x++) {
            bool shouldRender = x < centerX + renderRange && x > centerX - renderRange && y < centerY + renderRange && y > centerY - renderRange;
            int index = tilesX * y + x;
            if (index < stageData.Length) {
                if (stageData[index] != null) {
                    stageData[index].Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Rows 0 to 2 never spawn. From zero the chance reaches 0.35, 0.70 and 1.05 at rows 3, 4 and
    /// 5, so row 5 always passes; a spawn subtracts 0.5, leaving 0.55.
    /// </summary>
    void CreateEnemiesAt(int y)
    {
        if (!placeEnemies) {
            return;
        }
        if (y < 3) {
            return;
        }
        enemyCreationChance += 0.35f;

        bool shouldCreateEnemy = Random.Range(0f, 1f) < enemyCreationChance;
        // Draws the row's spawn rects whatever the roll's result.
        if (debugSpawnRects) {
            for (int x = 0; x < tilesX; x++) {
                StageData sdata = stageData[tilesX * y + x];
                if (sdata != null) {
                    foreach (BoundsCoord r in sdata.spawnRects) {
                        r.Debug();
                    }
                }
            }
        }
        if (shouldCreateEnemy) {
            List<BoundsCoord> myRects = new List<BoundsCoord>();
            for (int x = 0; x < tilesX; x++) {
                StageData sdata = stageData[tilesX * y + x];
                if (sdata != null) {
                    foreach (BoundsCoord r in sdata.spawnRects) {
                        myRects.Add(r);
                    }

                }
            }
            // With no spawn rects in the row neither chance nor budget changes, so the chance
            // keeps rising into the next row.
            if (myRects.Count > 0) {
                enemyCreationChance -= 0.5f;
                // The budget grows by y / 2 in integer division plus 10, so row 7 adds 3 + 10 =
                // 13; the pack receives the whole running budget.
                this.enemyMoney += (y / 2) + 10;
                List<GameObject> gameObjects = GameSetupData.GetStreetTribePack().GetEnemies(enemyMoney);
                for (int i = 0; i < gameObjects.Count; i++) {
                    GameObject gameObject = gameObjects[i];
                    gameObject.transform.parent = this.transform;
                    var handy = gameObject.GetComponent<ActorHandy>();
                    // ActorHandy gets the row as its stage credits before its value is charged to
                    // the budget; other enemies are charged through Actor.
                    if (handy) {
                        handy.SetStageCredits(y);
                        enemyMoney -= handy.value;

                    } else {
                        enemyMoney -= gameObject.GetComponent<Actor>().value;
                    }
                    
                    // Picks a random rect and jitters x and z by zl.Utils.Random between minus and
                    // plus half the rect's bounds.
                    int rectIndex = Random.Range(0, myRects.Count);
                    var r = myRects[rectIndex];
                    Vector3 pos = r.getPos();
                    pos.x += zl.Utils.Random(-r.bounds.x * 0.5f, r.bounds.x * 0.5f);
                    pos.z += zl.Utils.Random(-r.bounds.z * 0.5f, r.bounds.z * 0.5f);
                    RaycastHit hit;
                    // Casts 10 units down from 5 above the point, so ground within 5 units either
                    // way is found; on a hit the enemy stands 2 units above it, otherwise it keeps
                    // the rect's height.
                    if (Physics.Raycast(pos + Vector3.up * 5, Vector3.down, out hit, 10f, LayerData.LayersToIgnoreGeneral())) {
                        pos = hit.point + Vector3.up * 2;
                    }
                    gameObject.transform.position = (pos);
                }

            }

        }
    }

    /// <summary>
    /// Appends the tiles from bluepringQueue[0].Build(0, 0) after the existing ones and shifts the
    /// new tiles forward by the rows already present. Example: 48 tiles with tilesX 3 give yIndex
    /// 16, moving new tiles 192 units along z. LoadLevel then walks the whole array, not only the
    /// new tiles.
    /// </summary>
    void BuildStage()
    {
        randomizedIndex = zl.Utils.Random(0, 3);
        // IsMasterTile compares a tile's father to this root, whose object is this system's.
        mainStageData = new StageData();
        mainStageData.gameObject = this.gameObject;
        if (stageData == null) {
            stageData = new StageData[0];
        }
        Debug.Log("-=Build Stage=-" + stageData.Length);
        yIndex = ((stageData.Length / tilesX));
        StageData[] bluePrints = bluepringQueue[0].Build(0, 0);
        StageData[] newArray = new StageData[stageData.Length + bluePrints.Length];
        for (int i = 0; i < stageData.Length; i++) {
            newArray[i] = stageData[i];
        }
        for (int i = 0; i < bluePrints.Length; i++) {
            newArray[i + stageData.Length] = bluePrints[i];
            if (bluePrints[i] != null) {
                // Only the stored position and spawn rects shift here; the tile moves at build
                // only if SetInitialPos flagged it.
                bluePrints[i].AddToInitialPos(new Vector3(0, 0, yIndex * tileSize));
            }
        }
        stageData = newArray;
        StartCoroutine(LoadLevel());
    }

    internal GameObject GetBarricadeObject()
    {
        return GameSetupData.GetBarricade();
    }

    /// <summary>
    /// Builds tiles over several frames, one row per frame, while the player is locked and the
    /// loading HUD shows progress; isLoading stays true until the end.
    /// </summary>
    System.Collections.IEnumerator LoadLevel()
    {
        isLoading = true;
        Debug.Log("-=Loading init=-");
        ScreenBlinker.Blink(1);
        MainCore.DecreaseDeltaTime(0.01f);
        MainPlayer.instance.LockPlayer(true);
        MainPlayer.instance.TranstitingToWorld(0);
        GeneralHud.instance.ShowLoading(true, 0);
        locpos.Clear();
        locnam.Clear();
        locind = 0;


        for (int q = 0; q < stageData.Length / tilesX; q++) {
            for (int x = 0; x < tilesX; x++) {
                int index = tilesX * q + x;
                if (index >= stageData.Length) {
                    break;
                }
                if (stageData[index] != null) {
                    stageData[index].SetStageIndex(q);
                    // Tiles whose name contains the location keyword register the text after it
                    // and the row's z, q * tileSize; Update announces them in that order as the
                    // center passes each z.
                    if (stageData[index].name.Contains(LocationsManager.standardLocationKeyword)) {
                        string locName = stageData[index].name.Substring(stageData[index].name.IndexOf(LocationsManager.standardLocationKeyword) + LocationsManager.standardLocationKeyword.Length);
                        Debug.Log("stage name: " + StringMap.getText(locName));
                        locnam.Add(locName);
                        locpos.Add(q * tileSize);
                    }
                    // Render on a tile without an object builds it but does not apply the flag,
                    // which only takes effect once the object exists, so rows past renderLomit
                    // need the second call to end up hidden.
                    stageData[index].Render(! GeneralStats.LowendMode);
                    if (q > renderLomit) {
                        stageData[index].Render(false);
                    }
                }
            }
            // Progress is the fraction of rows done before this one; with 16 rows the last value
            // reported is 15/16.
            float ratio = (q + 0f) / (stageData.Length / tilesX);
            MainPlayer.instance.TranstitingToWorld(ratio);
            GeneralHud.instance.ShowLoading(true, ratio);
            MainCore.DecreaseDeltaTime(0.01f);
            yield return null;
        }

        // Hides every built tile so rows appear only when JobRenderLine shows them.
        for (int q = 0; q < stageData.Length; q++) {
            for (int x = 0; x < tilesX; x++) {
                int index = tilesX * q + x;
                if (index >= stageData.Length) {
                    break;
                }
                if (stageData[index] != null) {
                    stageData[index].Render(false);
                }
            }
        }

        // Resetting lastRendered makes Update queue rows from 0 again.
        lastRendered = -1;
        ScreenBlinker.Blink(0.25f);
        MainPlayer.instance.LockPlayer(false);
        GeneralHud.instance.ShowLoading(false, 1);
        Debug.Log("LOAD COMPLETE");
        isLoading = false;

        yield return null;
    }

    float lastRenderTime;

    private void Update()
    {
        if (!CityMode) {
            return;
        }
        // At most one location name is shown per frame, in recorded order.
        if (locind < locnam.Count)	{
			if (this.centerTransform.position.z > locpos[locind])	{
                PlayerHUD.ShowLocationName(locnam[locind], locind);
				locind++;
			}
		}
        if (isRenderingCity && centerTransform != null) {
            
            // Queues rows lastRendered + 1 to lastRendered + 4 whenever the center's row, rounded
            // z / tileSize, is above lastRendered - renderLength. From -1 at z 0 it queues 0 to 3,
            // then 4 to 7, then waits for row 3, keeping queued rows 4 to 8 ahead.
            if (Mathf.RoundToInt(centerTransform.position.z / (tileSize + 0)) > lastRendered -renderLength) {
                for (int y = lastRendered + renderLength, i = lastRendered + 1; i < y; i++) {
                    if (i > lastRendered) {
                        lastRendered = i;
                        RenderLine(i);
                    }
                }
            }
            BuildingParallaxSystem.UpdateCenterPos(centerTransform);
        }

        // Deletes one row per frame once the Scanwall's z passes that row's end, (lastDeleted + 1)
        // * tileSize, so with 12-unit rows z above 12 deletes row 0.
        if (Scanwall.instance.transform.position.z > (lastDeleted + 1) * tileSize) {
            this.DeleteLine(lastDeleted);
            lastDeleted++;
        }
        UpdateJobQueue();
    }

    

    void UpdateJobQueue()
    {
        // Unscaled time keeps the 0.0125 second gap independent of timeScale; the frame that ends
        // the countdown runs no job, so jobs run at most every other frame.
        if (lastRenderTime > 0) {
            lastRenderTime -= Time.unscaledDeltaTime;
            return;
        }

        if (processingQueue.Count > 0) {
            if (processingQueue[0].jobType == ProcessingOrder.JobType.Render) {
                JobRenderLine(processingQueue[0].lineIndex);
            } else if (processingQueue[0].jobType == ProcessingOrder.JobType.Delete) {
                JobDeleteLine(processingQueue[0].lineIndex);
            }
            processingQueue.RemoveAt(0);
            lastRenderTime = 0.0125f;
        }
    }

    /// <summary>
    /// Parallel lists from LoadLevel: locpos[i] is the z that triggers locnam[i], and locind is the
    /// next one to announce.
    /// </summary>
    List<float> locpos = new List<float>();
    List<string> locnam = new List<string>();
}

/// <summary>
/// One tile: which prefab to instantiate, its own or a rating-filtered random variant, where to
/// place it, its spawn rects and its child tiles. Render builds the object lazily, and after
/// Destroy it is never rebuilt.
/// </summary>
[System.Serializable]
public class StageData {
    internal bool isRight;
    public GameObject gameObject;
    public GameObject prefabLink;
    public StageData[] typesAvailable;
    public string name = "shell";
    public int typeID = -1;
    public bool destroyed;
    [System.NonSerialized]
    internal List<StageData> childStageData;
    [System.NonSerialized]
    internal StageData father;
    public MainCore.Rating rating;
    internal bool rotSet;
    internal float rotValue;
    bool setPosAtBuild;
    private Vector3 posToBeSet;

    public List<BoundsCoord> spawnRects = new List<BoundsCoord>();

    public void SetRot(float degrees)
    {
        rotSet = true;
        rotValue = degrees;
    }

    /// <summary>
    /// Shares the game object, prefab and variant entries with the source but gives the copy its
    /// own spawn rects, whose global position starts at zero.
    /// </summary>
    internal void CopyFrom(StageData stageData)
    {
        gameObject = stageData.gameObject;
        prefabLink = stageData.prefabLink;
        typesAvailable = new StageData[stageData.typesAvailable.Length];
        spawnRects = new List<BoundsCoord>();
        if (stageData.spawnRects != null) {
            foreach (var r in stageData.spawnRects) {
                spawnRects.Add(r.GetCopy());
            }
        }
        stageData.typesAvailable.CopyTo(this.typesAvailable, 0);
        this.name = stageData.name;
        dontDestroyMeMother = stageData.dontDestroyMeMother;

    }

    /// <summary>
    /// Scratch buffer shared by all tiles for variant picking, holding up to 99 eligible indices.
    /// </summary>
    static private int[] eligibleTypeIds = new int[99];

    internal void GetCoords(int x, int y)
    {

    }

    internal void Render(bool render)
    {
        Show(render);
    }

    /// <summary>
    /// Toggles an existing object; without one it builds the object unless destroyed, leaving the
    /// new object's active state as instantiated.
    /// </summary>
    void Show(bool render)
    {
        if (gameObject != null) {
            if (!render) {
                gameObject.SetActive(render); ;
            } else {
                gameObject.SetActive(render);
            }
        } else {
            if (!destroyed) {
                BuildGameObject(null);
            }
        }
    }

    internal Transform transformRef;
    public bool dontDestroyMeMother;
    internal int stageIndex;
    private bool usesSavedLocalPos;
    private Vector3 savedLocalPos;
    private bool lateInitHappened;
    private bool checkForMoreStageDataChilds;

    /// <summary>
    /// Instantiates this tile under parent, or under the system when parent is null, places it and
    /// builds every child tile under it. If the object already exists or there is no prefab, it
    /// builds the children under the father's object instead.
    /// </summary>
    private GameObject BuildGameObject(Transform parent)
    {
        GameObject objToBuild;
        // The variant is picked once and kept in typeID, among variants whose rating score is at
        // most the current one; under Teen, score 1, Everyone and Teen variants qualify. With none
        // eligible typeID stays -1 and the tile's own prefab is used.
        if (typeID < 0) {
            int myScore = GetRatingScore(MainCore.instance.rating);
            int objectsAmount = 0;
            for (int i = 0; i < typesAvailable.Length; i++) {
                if (GetRatingScore(typesAvailable[i].rating) <= myScore) {
                    eligibleTypeIds[objectsAmount] = i;
                    objectsAmount++;
                }
            }
            if (objectsAmount > 0) {
                typeID = eligibleTypeIds[UnityEngine.Random.Range(0, objectsAmount)];
            }
        }

        if (typesAvailable == null || typesAvailable.Length == 0 || typeID < 0) {
            objToBuild = this.prefabLink;
        } else {
            objToBuild = typesAvailable[typeID].prefabLink;
        }


        if (gameObject == null && objToBuild) {

                gameObject = UnityEngine.GameObject.Instantiate(objToBuild);
                gameObject.name = objToBuild.name;
                // A placeholder transform donates its parent and local position, scale and
                // rotation and is destroyed; assigning parent afterwards keeps the world pose, so
                // that placement survives the reparent.
                if (this.transformRef != null) {


                    gameObject.transform.parent = transformRef.parent;
                    gameObject.transform.localPosition = transformRef.localPosition;
                    this.gameObject.transform.localScale = transformRef.localScale;
                    gameObject.transform.localRotation = transformRef.localRotation;
                    UnityEngine.Object.Destroy(this.transformRef.gameObject);
                }

                if (parent == null) {

                    gameObject.transform.parent = StageMotherSystem.instance.transform;
                } else {

                    gameObject.transform.parent = parent;
                }
                // Yaw offsets add to the prefab's angles: isRight adds 180 degrees, then rotSet
                // adds rotValue.
                if (isRight) {
                    Vector3 eu = gameObject.transform.eulerAngles;
                    eu += new Vector3(0, 180, 0);
                    gameObject.transform.eulerAngles = eu;
                }
                if (rotSet) {
                    Vector3 eu = gameObject.transform.eulerAngles;
                    eu += new Vector3(0, rotValue, 0);
                    gameObject.transform.eulerAngles = eu;
                }
                // The world position from SetInitialPos applies on the first build only; a saved
                // local position is set after it and wins when both exist.
                if (setPosAtBuild) {
                    setPosAtBuild = false;
                    gameObject.transform.position = posToBeSet;
                }

                if (usesSavedLocalPos) {
                    gameObject.transform.localPosition = savedLocalPos;
                }
                // The first build scans the new object for StageDataComponent children and builds
                // a StageData for each; after AddChild the scan appends to the existing list
                // instead of replacing it.
                if (childStageData == null || checkForMoreStageDataChilds) {
                    if (!checkForMoreStageDataChilds) {
                        childStageData = new List<StageData>();
                    }

                    StageDataComponent[] stageDataChilds = gameObject.GetComponentsInChildren<StageDataComponent>();
                    for (int i = 0; i < stageDataChilds.Length; i++) {
                        var child = stageDataChilds[i];
                        StageData data = child.Build();
                        data.stageIndex = this.stageIndex;
                        childStageData.Add(data);
                    }
                }

                // Children take this tile as father and its stage index before building under this
                // object.
                foreach (var child in childStageData) {
                    child.father = this;
                    child.stageIndex = this.stageIndex;
                    child.BuildGameObject(gameObject.transform);

                }

        } else {
            if (childStageData != null) {
                foreach (var child in childStageData) {
                    child.father = this;
                    child.stageIndex = this.stageIndex;
                    child.BuildGameObject(this.father.gameObject.transform);

                }
            }
        }
        return gameObject;
    }

    public void GetMoreSpawnRects(List<BoundsCoord> more, Vector3 pos)
    {
        if (!IsMasterTile() && father != null) {
            father.GetMoreSpawnRects(spawnRects, pos);
        }
    }

    /// <summary>
    /// True for tiles whose father is the root from BuildStage, as LateInit assigns.
    /// </summary>
    public bool IsMasterTile()
    {
        return father == StageMotherSystem.mainStageData;
    }

    /// <summary>
    /// Everyone scores 0, Teen 1, any other rating 2.
    /// </summary>
    int GetRatingScore(MainCore.Rating r)
    {
        if (r == MainCore.Rating.Everyone) {
            return 0;
        }
        if (r == MainCore.Rating.Teen) {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// Example: posToBeSet (0,0,24) plus (0,0,192) gives (0,0,216), and each spawn rect then
    /// reports that base plus its own offset.
    /// </summary>
    internal void AddToInitialPos(Vector3 add)
    {
        posToBeSet += add;
        foreach (BoundsCoord r in spawnRects) {
            r.SetGlobalPos(posToBeSet);
        }
    }

    public Vector3 GetPosToBuild()
    {
        return this.posToBeSet;
    }

    internal void SetInitialPos(Vector3 vector3)
    {
        setPosAtBuild = true;
        this.posToBeSet = vector3;
    }

    /// <summary>
    /// Runs once; destroyed is set even when dontDestroyMeMother keeps the object, which stops Show
    /// from rebuilding it but still lets Render toggle it.
    /// </summary>
    internal void Destroy()
    {
        if (destroyed) {
            return;
        }
        destroyed = true;
        if (!dontDestroyMeMother) {
            if (gameObject) {
                UnityEngine.GameObject.Destroy(gameObject);
            }

        }
    }

    internal void SetStageIndex(int y)
    {
        stageIndex = y;
    }

    /// <summary>
    /// Requires childStageData to exist; the flag makes the next build rescan and append.
    /// </summary>
    public void AddChild(StageData child)
    {
        childStageData.Add(child);
        checkForMoreStageDataChilds = true;
    }

    internal void AddLocalPosCoords(Vector3 vector3)
    {
        savedLocalPos = vector3;
        usesSavedLocalPos = true;
    }

    /// <summary>
    /// Always makes the static root the father, so the tile counts as a master tile; spawn rects
    /// are replaced by fresh copies with zero global position on the first call only.
    /// </summary>
    internal void LateInit(StageData mainStageData, int x, int y)
    {
        father = StageMotherSystem.mainStageData;
        GetCoords(x, y);
        if (lateInitHappened) {
            return;
        }
        for (int i = 0; i < spawnRects.Count; i++) {
            BoundsCoord nw = new BoundsCoord(spawnRects[i], new Vector3());
            spawnRects[i] = nw;
        }
        lateInitHappened = true;
    }
}

/// <summary>
/// Returns a random prefab reference from enemyTypes, not a new instance.
/// </summary>
[System.Serializable]
public class EnemyTribe {
    public GameObject[] enemyTypes;
    public GameObject GetEnemy()
    {
        int e = Utils.Random(0, enemyTypes.Length);
        return enemyTypes[e];
    }
}

/// <summary>
/// A spawn rectangle: position is its offset from the tile, globalPos the tile's world base from
/// SetGlobalPos, and bounds x and z the extents used for jitter.
/// </summary>
[System.Serializable]
public class BoundsCoord {
    public Vector3 position;
    public Vector3 bounds = new Vector2();
    Vector3 globalPos = Vector3.zero;

    /// <summary>
    /// Copies offset and bounds, adding pos; globalPos is not copied and stays zero until
    /// SetGlobalPos.
    /// </summary>
    public BoundsCoord(BoundsCoord source, Vector3 pos = default)
    {
        position = (source.position) + pos;
        bounds = source.bounds;
    }

    internal void SetGlobalPos(Vector3 vector3)
    {
        this.globalPos = vector3;
    }

    public Vector3 getPos()
    {
        return globalPos + this.position;
    }

    public void Debug()
    {
        UnityEngine.Debug.DrawLine(getPos(), getPos() + Vector3.up * 8, Color.red, 666666);
    }

    internal BoundsCoord GetCopy()
    {
        return new BoundsCoord(this, new Vector3());
    }
}
