// Jobs 26-29: the city run, the Scanwall chase, hub portals and the metro ride.
using System.Linq;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class CityTests : GameTest
{
    /// <summary>
    /// Forwards to Scenes.Child. The active flag lets a child start inactive, so its components can
    /// be filled in before it is switched on, as BuildHub and Doors do.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true) => Scenes.Child(parent, name, active);

    /// <summary>The in-game systems a level scene holds: core, camera, HUDs and blinker, pools, and the player.</summary>
    static ActorCC BuildLevel()
    {
        Scenes.BuildCore(false);
        new GameObject("LayerData").AddComponent<LayerData>();
        // Each system below is built inactive, has its fields filled and is then switched on. This
        // way its activation callbacks find the empty arrays and links set rather than null.
        var pool = new GameObject("PoolManager");
        pool.SetActive(false);
        pool.AddComponent<PoolManager>().elementalRooster = new ElementalRoosterData[0];
        pool.GetComponent<PoolManager>().sfxFleshHit = new AudioClip[0];
        pool.SetActive(true);

        var cam = new GameObject("GameCamera");
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        var gc = cam.AddComponent<GameCamera>();
        gc.otherScreenFilters = new MonoBehaviour[0];
        var weapon = Child(cam, "WeaponCamera");
        gc.weaponCamera = weapon.AddComponent<Camera>();
        weapon.AddComponent<CameraFilterPack_TV_LED>();
        weapon.AddComponent<CameraFilterPack_TV_Distorted>();
        weapon.AddComponent<CameraFilterPack_Gradients_Ansi>();
        weapon.AddComponent<CameraFilterPack_Noise_TV_2>();
        weapon.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
        cam.SetActive(true);

        var hud = new GameObject("Hud");
        hud.SetActive(false);
        var blinker = hud.AddComponent<ScreenBlinker>();
        blinker.blinkImage = Child(hud, "Blink").AddComponent<Image>();
        var gh = hud.AddComponent<GeneralHud>();
        gh.loadStageScreen = Child(hud, "LoadStage").AddComponent<LoadStageScreen>();
        gh.loadStageScreen.loadbar = Child(gh.loadStageScreen.gameObject, "Bar").AddComponent<Image>();
        // Part returns the component on the new child, so the death screen's texts are children of
        // its own object; the Scanwall test reads its title, subtitle and description.
        var death = gh.deathScreen = Part<DeathScreen>(hud, "DeathScreen");
        death.animator = death.gameObject.AddComponent<Animator>();
        death.title = Part<TextMeshProUGUI>(death.gameObject, "Title");
        death.subTitle = Part<TextMeshProUGUI>(death.gameObject, "SubTitle");
        death.description = Part<Text>(death.gameObject, "Description");
        death.moneyDescription = Part<TextMeshProUGUI>(death.gameObject, "Money");
        death.moneyEnd = Part<TextMeshProUGUI>(death.gameObject, "Profit");
        var ph = hud.AddComponent<PlayerHUD>();
        ph.savingGameMessage = Child(hud, "Saving");
        Part<TextMeshPro>(ph.savingGameMessage, "Text");
        ph.screenCursor = Child(hud, "Cursor").AddComponent<ScreenHudCursor>();
        ph.screenCursor.hairs = new RectTransform[0];
        var loc = Child(hud, "Location");
        // The location panel stays inactive until its canvas group, name text, two dots and two
        // lines are set; the city run reads the name text to check for LOC_GATE.
        loc.SetActive(false);
        ph.hudLocation = loc.AddComponent<HudLocation>();
        ph.hudLocation.canvasgroupo = loc.AddComponent<CanvasGroup>();
        ph.hudLocation.textLocationName = Child(loc, "Name").AddComponent<TextMeshProUGUI>();
        ph.hudLocation.dots = new[] { Child(loc, "Dot0").AddComponent<Image>(), Child(loc, "Dot1").AddComponent<Image>() };
        ph.hudLocation.lines = new[] { Child(loc, "Line0").AddComponent<Image>(), Child(loc, "Line1").AddComponent<Image>() };
        loc.SetActive(true);
        hud.SetActive(true);

        var player = new GameObject("Player");
        player.SetActive(false);
        player.AddComponent<CharacterController>().isGrounded = true;
        var biped = Child(player, "Biped");
        var animator = biped.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        biped.AddComponent<AimIK>().solver.transform = Child(biped, "Spine").transform;
        biped.AddComponent<LookAtIK>();
        biped.AddComponent<SoundHelperForBipeds>();
        var ik = biped.AddComponent<IK_BipedHelper>();
        ik.ragdollParts = new Collider[0];
        ik.neckTransform = Child(biped, "Neck").transform;
        var actor = player.AddComponent<ActorCC>();
        actor.isMainPlayer = true;
        actor.moveSpeed = 8;
        // The camera object is the only receiver listed for the player's damage messages.
        actor.SendDamageMessage = new[] { cam };
        actor.ikBipedHelper = ik;
        actor.animator = animator;
        actor.aimTarget = Child(player, "AimTarget").transform;
        actor.aimHandle = Child(player, "AimHandle").transform;
        actor.aniPackStandard = ScriptableObject.CreateInstance<AniPacker>();
        player.AddComponent<MainPlayer>();
        var control = player.AddComponent<Controller_Player>();
        control.camera = cam.GetComponent<Camera>();
        control.cc = new[] { player.AddComponent<CapsuleCollider>() };
        // The player is activated last, once every link on the actor and the controller is set.
        player.SetActive(true);
        return actor;
    }

    static BoundsCoord Rect(float x, float z, float size)
    {
        // Unity fills serialized fields without a constructor; BoundsCoord has only its copy form.
        var r = (BoundsCoord)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(BoundsCoord));
        // The position is (x, 0, z) and the extent is size by size; y is zero in both vectors.
        r.position = new Vector3(x, 0, z);
        r.bounds = new Vector3(size, 0, size);
        return r;
    }

    /// <summary>
    /// Builds a StageData with no sub-variants. The rating defaults to Everyone, and the spawn
    /// rects are copied into a new list, which is empty when none are passed.
    /// </summary>
    static StageData Tile(string name, GameObject prefab, MainCore.Rating rating = MainCore.Rating.Everyone, params BoundsCoord[] rects) =>
        new StageData { name = name, prefabLink = prefab, typesAvailable = new StageData[0], rating = rating, spawnRects = rects.ToList() };

    /// <summary>
    /// Makes a child with the given name under parent and returns the T component added to it.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    /// <summary>A street enemy prefab worth the given value, and the GameSetupData that hands it out with barricades.</summary>
    static void BuildEnemySetup(float enemyValue)
    {
        var setupObj = new GameObject("GameSetupData");
        var setup = setupObj.AddComponent<GameSetupData>();
        // The street enemy asset is named Thug and carries its cost in Actor.value. Spawned copies
        // appear as Thug(Clone), which is the name the tests count.
        var enemy = Engine.CreateAsset("Thug", g => g.AddComponent<Actor>().value = enemyValue);
        var pack = Part<EnemyTribePack>(setupObj, "StreetPack");
        pack.pool = new[] { enemy.GetComponent<Actor>() };
        setup.episode1Enemies = Part<EnemySetup>(setupObj, "Episode1");
        setup.episode1Enemies.enemyRooster = new[] { pack };
        setup.episode1Enemies.barricadeLinks = new[] { Engine.CreateAsset("Barricade") };
        // The main force holds one Heavy entry whose prefab is named Brute; the city run finds a
        // Brute under the gate tile, where the entrance places a Heavy EnemyRef.
        setup.episode1Enemies.enemyMain = Part<EnemyRooster>(setupObj, "MainForce");
        setup.episode1Enemies.enemyMain.enemyList = new[] { new EnemyRoosterData { enemyType = EnemyRef.EnemyType.Heavy, enemyRef = Engine.CreateAsset("Brute", g => g.AddComponent<Actor>()) } };
        // All three episode slots share the episode-1 setup, so stages built with episode index 0,
        // 1 or 2 find the same enemies.
        setup.episode2Enemies = setup.episode3Enemies = setup.episode1Enemies;
    }

    static BuildingSetData Houses(GameObject holder)
    {
        var set = Part<BuildingSetData>(holder, "Houses");
        // The set's own StageData has no prefab; each of its four variants, House0 to House3, has
        // its own asset.
        set.sData = Tile("House", null);
        set.sData.typesAvailable = Enumerable.Range(0, 4).Select(i => Tile("House" + i, Engine.CreateAsset("House" + i))).ToArray();
        return set;
    }

    /// <summary>
    /// An asset whose StageDataComponent has one 4-by-4 spawn rect at the origin and no variants;
    /// the road and alley sets use it as their blank cell.
    /// </summary>
    static StageDataComponent RoadCell() => Engine.CreateAsset("RoadCell", g =>
    {
        var cell = g.AddComponent<StageDataComponent>();
        cell.spawnRects.Add(Rect(0, 0, 4));
        cell.typesAvailable = new StageData[0];
    }).GetComponent<StageDataComponent>();

    /// <summary>The road set: pieces, lights, barricades and wall props with one variant per rating.</summary>
    static BP_SquareTile Roads(GameObject holder)
    {
        var roads = Part<BP_SquareTile>(holder, "Roads");
        // All five tile shapes share one array holding a single road piece, so every shape builds
        // the same tile.
        roads.tileFilled = roads.tileEmpty = roads.tileHalf = roads.tileCornerIn = roads.tileCornerOut = new[] { Tile("Piece", Engine.CreateAsset("RoadPiece")) };
        roads.blankObjRef = RoadCell();
        roads.streetLight = Engine.CreateAsset("StreetLight");
        // Three wall props, one per rating: Bin for Everyone, Poster for Teen and Graffiti for
        // Mature. The rating test expects Teen to keep Bin and Poster, and Mature to keep all
        // three.
        var props = Engine.CreateAsset("Props", g => g.AddComponent<StageDataComponent>().typesAvailable = new[]
        {
            Tile("Bin", Engine.CreateAsset("Bin")), Tile("Poster", Engine.CreateAsset("Poster"), MainCore.Rating.Teen), Tile("Graffiti", Engine.CreateAsset("Graffiti"), MainCore.Rating.Mature),
        });
        // One props component serves wall randoms, sidewalk elements and mailboxes, so a rating
        // filter on it affects all three.
        roads.roadWallRandoms = roads.roadWallSidewalkElements = roads.mailbox = props.GetComponent<StageDataComponent>();
        return roads;
    }

    static BlueprintCityBlock CityBlock(GameObject holder, int rows)
    {
        var block = Part<BlueprintCityBlock>(holder, "Block");
        // tilesZ sets how many rows the generated block lays down.
        block.tilesZ = rows;
        block.listBuildings = new[] { Houses(holder) };
        block.listRoads = new[] { Tile("Road", Engine.CreateAsset("Street")) };
        block.listAlts = new[] { Tile("Gap", Engine.CreateAsset("Street")) };
        block.extraFillers = new BP_Filler[0];
        block.tilesetInnerBuild = Part<BP_Filler>(holder, "Inner");
        block.tileSetRoads = Roads(holder);
        return block;
    }

    /// <summary>A hand-made entrance: its gate starts the location LOC_GATE, the row after it has spawn rects.</summary>
    static BlueprintHardCoded Entrance(GameObject holder)
    {
        var entrance = Part<BlueprintHardCoded>(holder, "Entrance");
        var wall = Tile("Wall", Engine.CreateAsset("Wall"));
        var walk = Tile("Walk", Engine.CreateAsset("Street"), rects: Rect(0, 0, 4));
        // The gate asset holds a child named Guard with a Heavy EnemyRef, placed 70 units ahead of
        // the asset's origin. The city run checks that the Brute made for this guard stays
        // inactive until the player has advanced.
        var gate = Engine.CreateAsset("Gate", g => Child(g, "Guard").AddComponent<EnemyRef>().enemyType = EnemyRef.EnemyType.Heavy);
        gate.transform.Find("Guard").position = new Vector3(0, 0, 70);
        // Two rows: wall, gate, wall, and then three walk tiles, each with a 4-unit spawn rect.
        // The city run expects LOC_GATE, the part after Gate_LOC_ in the gate tile's name, to
        // appear on the HUD.
        entrance.lines = new[] { new HC_Line { line = new[] { wall, Tile("Gate_LOC_LOC_GATE", gate), wall } }, new HC_Line { line = new[] { walk, walk, walk } } };
        return entrance;
    }

    /// <summary>An episode prefab: StageMotherSystem with its start camera, Scanwall and parallax, whose queue holds the blueprint
    /// made by queue (by default a district of the entrance and a generated block).</summary>
    static GameObject BuildEpisode(int blockRows, int index = 0, System.Func<GameObject, Blueprint> queue = null) => Engine.CreateAsset("Episode" + index, root =>
    {
        var sms = root.AddComponent<StageMotherSystem>();
        sms.episodeIndex = index;
        sms.startCamera = Part<Camera>(root, "StartCamera");
        var holder = Child(root, "Blueprints");
        // With no queue given, the episode runs a district made of the entrance followed by one
        // generated block of blockRows rows.
        if (queue == null)
        {
            var district = Part<BlueprintDistrict>(holder, "District");
            district.cityBlueprint = Entrance(holder);
            district.blocks = new Blueprint[] { CityBlock(holder, blockRows) };
            queue = h => district;
        }
        // The queue function runs once here, so any blueprint it builds sits under the Blueprints
        // child and becomes part of the episode asset.
        sms.bluepringQueue = new[] { queue(holder) };

        var scanwall = Child(root, "Scanwall");
        // The Scanwall starts 24 units behind the origin; the Scanwall test expects it to still be
        // there after the first half second.
        scanwall.transform.position = new Vector3(0, 0, -24);
        scanwall.AddComponent<AudioSource>();
        scanwall.AddComponent<Scanwall>();
        var parallax = Part<BuildingParallaxSystem>(root, "Parallax");
        parallax.parallaxObjects = new ParallaxObject[0];
        parallax.leaveMeeee = Child(parallax.gameObject, "Leave").transform;
        parallax.alwaysFarTransform = Child(parallax.gameObject, "Far").transform;
    });

    /// <summary>Builds the level, brings its player into a fresh episode as the hub portal does and runs until it has loaded.</summary>
    static StageMotherSystem EnterCity(out ActorCC player, int blockRows = 8, float enemyValue = 5)
    {
        player = BuildLevel();
        BuildEnemySetup(enemyValue);
        // One frame lets the level's components start before the episode is instantiated and the
        // player is moved into it.
        Engine.Step();
        var sms = Object.Instantiate(BuildEpisode(blockRows)).GetComponent<StageMotherSystem>();
        StageMotherSystem.TeleportThis(player.gameObject);
        // The result of the wait is ignored; if a load never ends, the caller's asserts are left
        // to fail.
        RunUntil(() => !StageMotherSystem.isLoading);
        return sms;
    }

    /// <summary>
    /// Returns the 1-based number of frames stepped when done first holds, or -1 after maxFrames.
    /// For example, a load that ends on the very next frame gives 1, which the city run asserts.
    /// </summary>
    static int RunUntil(System.Func<bool> done, int maxFrames = 600)
    {
        for (int i = 1; i <= maxFrames; i++) { Engine.Step(); if (done()) return i; }
        return -1;
    }

    /// <summary>
    /// Names of the episode's own children; Row skips them so that only built tiles remain.
    /// </summary>
    static readonly string[] fixedParts = { "StartCamera", "Blueprints", "Scanwall", "Parallax" };

    /// <summary>The tile objects the stage has built in row z, left to right.</summary>
    static GameObject[] Row(StageMotherSystem sms, int z) => sms.transform.Cast<Transform>()
        .Where(t => !fixedParts.Contains(t.name) && !t.GetComponent<Actor>() && Mathf.Approximately(t.position.z, z * StageMotherSystem.tileSize))
        .OrderBy(t => t.position.x).Select(t => t.gameObject).ToArray();

    [Fact]
    public void CityRunLoadsARowAFrameThenShowsRowsAheadSpawnsEnemiesNamesTheLocationAndScores()
    {
        var player = BuildLevel();
        BuildEnemySetup(5);
        Engine.Step();

        // Fourteen block rows plus the entrance's two lines make the 16 rows the load bar counts.
        var sms = Object.Instantiate(BuildEpisode(14)).GetComponent<StageMotherSystem>();
        StageMotherSystem.TeleportThis(player.gameObject);
        var loadbar = GeneralHud.instance.loadStageScreen.loadbar;
        // One row a frame: the bar shows 15/16 at frame 15 and the load ends the frame after.
        Assert.Equal(15, RunUntil(() => loadbar.fillAmount == 15f / 16));
        Assert.Equal(1, RunUntil(() => !StageMotherSystem.isLoading));
        Assert.False(loadbar.gameObject.activeInHierarchy);
        // Row 0 is the entrance's first line. Built tiles keep their asset's name, so the gate
        // appears as Gate rather than as its tile name.
        Assert.Equal(new[] { "Wall", "Gate", "Wall" }, Row(sms, 0).Select(g => g.name));
        // Row 15, the last of the 16, holds three tiles at x -12, 0 and 12, sorted left to right.
        Assert.Equal(new[] { -12f, 0f, 12f }, Row(sms, 15).Select(g => g.transform.position.x));
        // Right after loading, every row is hidden.
        Assert.DoesNotContain(Enumerable.Range(0, 16).SelectMany(z => Row(sms, z)), g => g.activeSelf);
        // The gate's Heavy guard has become a Brute from the main force, placed under the gate
        // tile.
        var guard = Row(sms, 0)[1].transform.Find("Brute").gameObject;
        Run(0.1f);
        Assert.False(guard.activeSelf);

        // Holding W for one second at moveSpeed 8 brings row 7 into view while row 11 stays
        // hidden; eight more seconds bring row 11 in.
        Input.SetKey(KeyCode.W, true);
        Run(1);
        Assert.All(Row(sms, 7), g => Assert.True(g.activeSelf));
        Assert.All(Row(sms, 11), g => Assert.False(g.activeSelf));
        // Reaching the gate row names the location from the gate tile's name.
        Assert.Equal("LOC_GATE", PlayerHUD.instance.hudLocation.textLocationName.text);
        Run(8);
        Assert.All(Row(sms, 11), g => Assert.True(g.activeSelf));

        var enemies = Object.FindObjectsOfType<Actor>().Where(a => a.name == "Thug(Clone)").ToArray();
        Assert.NotEmpty(enemies);
        // Spawned thugs are children of the stage and lie beyond three tile sizes minus 3 units,
        // so none of them stand in the first rows.
        Assert.All(enemies, e => Assert.True(e.transform.parent == sms.transform && e.transform.position.z > 3 * StageMotherSystem.tileSize - 3));
        // Meters are the player's z rounded up. A z of 70.2, for example, gives 71 and the text
        // "score: 71", with "best: 0" on the next line.
        int meters = Mathf.CeilToInt(player.transform.position.z);
        Assert.True(meters > 30);
        Assert.True(guard.activeSelf);
        Assert.Equal("score: " + meters + "\nbest: 0", StageMotherSystem.GetScoreText());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Builds one blueprint under holder for each kind: an alley block, a horizontal block, or a
    /// mixer of two 5-row blocks with the entrance as connection. Any other kind gives an episode
    /// of a 6-row block and the entrance, with the entrance again as boss stage.
    /// </summary>
    static Blueprint Generator(GameObject holder, string kind)
    {
        switch (kind)
        {
            case "alley":
                var alley = Part<CityBlockAlley>(holder, "Alley");
                alley.tilesZ = 6;
                alley.listBuildings = new[] { Houses(holder) };
                alley.listRoads = new[] { Tile("Road", Engine.CreateAsset("Street")) };
                alley.listAlts = new[] { Tile("Gap", Engine.CreateAsset("Street")) };
                alley.firstFuk = Tile("Gate", Engine.CreateAsset("Gate"));
                alley.tileSetRoads = Roads(holder);
                var alleys = alley.tilesetAlleys = Part<BP_Alleyway>(holder, "Alleys");
                alleys.alleyBuildings = new[] { Tile("Shack", Engine.CreateAsset("Shack")) };
                alleys.blankObjRef = RoadCell();
                // The checkpoint asset's SelfCleaningStageData names the asset's own transform as
                // the point after which it is deleted.
                alleys.horizCheckpoints = new[] { Engine.CreateAsset("Checkpoint", g => g.AddComponent<SelfCleaningStageData>().deleteMeAfterThisPoint = g.transform) };
                return alley;
            case "horizontal":
                var horizontal = Part<BlueprintCityHorizontal>(holder, "Horizontal");
                horizontal.tilesZ = 6;
                horizontal.listBuildings = new[] { Houses(holder) };
                horizontal.listRoads = new[] { Tile("Road", Engine.CreateAsset("Street")) };
                horizontal.listAlts = new[] { Tile("Gap", Engine.CreateAsset("Street")) };
                horizontal.tileSetRoads = Roads(holder);
                var inner = Part<BP_InnerBuilding>(holder, "Inner");
                inner.innerBs = new[] { Tile("Yard", Engine.CreateAsset("Yard")) };
                horizontal.tilesetInnerBuild = inner;
                return horizontal;
            case "mixer":
                var mixer = Part<BlueprintCityMixer>(holder, "Mixer");
                mixer.blockLenForMix = 5;
                mixer.blocks = new Blueprint[] { CityBlock(holder, 5), CityBlock(holder, 5) };
                mixer.connections = new Blueprint[] { Entrance(holder) };
                mixer.fidaStops = new Blueprint[0];
                return mixer;
            default:
                var episode = Part<BlueprintEpisode>(holder, "Episode");
                episode.stages = new System.Collections.Generic.List<Blueprint> { CityBlock(holder, 6), Entrance(holder) };
                episode.bossStage = Entrance(holder);
                return episode;
        }
    }

    /// <summary>
    /// Expected rows: 6 for each 6-row block, and 12 for the mixer, which is two 5-row blocks plus
    /// the 2-line entrance. The episode gives 10: its 6-row block, plus 2 for the entrance and 2
    /// more for the entrance used as boss stage.
    /// </summary>
    [Theory]
    [InlineData("alley", 6)]
    [InlineData("horizontal", 6)]
    [InlineData("mixer", 12)]
    [InlineData("episode", 10)]
    public void EveryGeneratorLaysItsRowsEndToEndThreeTilesWide(string kind, int rows)
    {
        BuildLevel();
        BuildEnemySetup(5);
        // blockRows is 0 because the given queue replaces the default district.
        var sms = Object.Instantiate(BuildEpisode(0, 0, h => Generator(h, kind))).GetComponent<StageMotherSystem>();
        RunUntil(() => !StageMotherSystem.isLoading);
        Assert.All(Enumerable.Range(0, rows), z => Assert.Equal(new[] { -12f, 0f, 12f }, Row(sms, z).Select(g => g.transform.position.x)));
        // The row just past the last one must be empty, so no generator lays extra rows.
        Assert.Empty(Row(sms, rows));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StreetEnemiesDearerThanTheBudgetNeverSpawn()
    {
        // Thugs cost 1000 here, which is above what the spawner can spend, so two seconds of play
        // must spawn none.
        EnterCity(out _, 14, 1000);
        Run(2);
        Assert.DoesNotContain(Object.FindObjectsOfType<Actor>(), a => a.name == "Thug(Clone)");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadingHidesEachRowPastTheRenderLimitOnceBuilt()
    {
        BuildLevel();
        BuildEnemySetup(5);
        Engine.Step();
        var sms = Object.Instantiate(BuildEpisode(8)).GetComponent<StageMotherSystem>();
        // After seven frames of the 10-row load (8 block rows plus the 2 entrance lines), loading
        // is still running. Row 5 is within the render limit and shown, while row 7 is past it and
        // already hidden.
        for (int i = 0; i < 7; i++) Engine.Step();
        Assert.True(StageMotherSystem.isLoading);
        Assert.All(Row(sms, 5), g => Assert.True(g.activeSelf));
        Assert.All(Row(sms, 7), g => Assert.False(g.activeSelf));
    }

    [Theory]
    [InlineData(MainCore.Rating.Everyone, "Bin")]
    [InlineData(MainCore.Rating.Teen, "Bin,Poster")]
    [InlineData(MainCore.Rating.Mature, "Bin,Graffiti,Poster")]
    public void StreetPropsKeepOnlyTheVariantsTheRatingAllows(MainCore.Rating rating, string kept)
    {
        // A fixed seed keeps the random choices repeatable, and thirty rows give enough props for
        // each allowed variant to appear.
        Random.InitState(1);
        BuildLevel();
        BuildEnemySetup(5);
        MainCore.instance.rating = rating;
        var sms = Object.Instantiate(BuildEpisode(30)).GetComponent<StageMotherSystem>();
        RunUntil(() => !StageMotherSystem.isLoading);
        var props = sms.GetComponentsInChildren<Transform>(true).Select(t => t.name).Where(n => n == "Bin" || n == "Poster" || n == "Graffiti");
        // The names are deduplicated and sorted so the result compares as one string; Mature, for
        // example, gives Bin,Graffiti,Poster.
        Assert.Equal(kept, string.Join(",", props.Distinct().OrderBy(n => n)));
    }

    [Theory]
    [InlineData(0, 0.5f)]
    [InlineData(1, 0.75f)]
    [InlineData(2, 0.9f)]
    [InlineData(3, 1f)]
    public void ScanwallCreepsAfterThePlayerByDifficultyAndPurgesHimOnContact(int difficulty, float factor)
    {
        EnterCity(out var player);
        // Difficulty is stored after entering the city; the factor column is the speed scale the
        // wall is expected to use for that difficulty.
        CurrentSaveData.AddInt("Difficulty", difficulty);
        Run(0.5f);
        var wall = Scanwall.instance;
        Assert.Equal(-24f, wall.transform.position.z);

        // Moving the player to z 10 opens a gap of more than 28 units to the wall, which started
        // at -24.
        player.SetPosition(new Vector3(0, 1, 10));
        Engine.Step();
        float gap = 10 - wall.transform.position.z;
        Engine.Step();
        Assert.True(gap > 28);
        // Each frame the wall moves deltaTime times factor times 0.4 times the gap times 0.15. For
        // difficulty 0, with factor 0.5 and a gap of 34, that is 1.02 times deltaTime.
        Assert.Equal(Time.deltaTime * factor * (0.2f * 2) * gap * 0.15f, wall.transform.position.z - (10 - gap), 5);

        var thug = Object.FindObjectsOfType<Actor>().First(a => !a.isMainPlayer);
        // Any other actor that touches the wall is switched off; a collider is added first if the
        // thug has none.
        wall.SendMessage("OnTriggerEnter", thug.GetComponent<Collider>() ?? thug.gameObject.AddComponent<CapsuleCollider>());
        Assert.False(thug.gameObject.activeSelf);
        // The player touching the wall ends the run: no player is available, and the death screen
        // reports 10 meters as a new best, because the best was 0.
        wall.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        var death = GeneralHud.instance.deathScreen;
        Assert.False(ActorPlayerStub.playerIsAvailable);
        Assert.Equal("PURGED", death.title.text);
        Assert.Equal("BY SCANWALL", death.subTitle.text);
        Assert.Equal("Meters advanced: 10(New Best)", death.description.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ScanwallLimitBehindThePlayerHoldsTheWallAtIt()
    {
        EnterCity(out var player);
        Run(0.5f);
        // The limit sits 4 units ahead of the wall's start at -24, with the player far ahead at
        // 40. After 20 seconds the wall must have moved past -23 but stay below the limit at -20.
        new GameObject("Limit").AddComponent<ScanwallLimit>().transform.position = new Vector3(0, 0, -20);
        player.SetPosition(new Vector3(0, 1, 40));
        Run(20);
        float z = Scanwall.instance.transform.position.z;
        Assert.True(z > -23 && z < -20, "wall at " + z);
    }

    /// <summary>The hub: a room holding the city portal (two episode buttons, the episodes, the return point) and the outer portal.</summary>
    static CityPortal BuildHub(params GameObject[] episodes)
    {
        var room = new GameObject("HubPortalRoom");
        // The portal starts inactive so its buttons, episodes and return point are set before it
        // switches on; the outer portal below is built the same way.
        var portalObj = Child(room, "CityPortal", false);
        var portal = portalObj.AddComponent<CityPortal>();
        portal.buttons = new[] { Child(portalObj, "Episode1"), Child(portalObj, "Resume") };
        // Episode1 starts white and Resume starts grey; with a resume key set, the portal test
        // expects Resume to turn white.
        portal.buttons[0].AddComponent<Image>().color = Color.white;
        portal.buttons[1].AddComponent<Image>().color = Color.gray;
        portal.episodes = episodes;
        portal.returnPosRef = Child(room, "ReturnPoint").transform;
        // Death in the city brings the player back here; the outer portal's return point is (-5,
        // 0, 30).
        portal.returnPosRef.position = new Vector3(5, 0, -5);
        portalObj.SetActive(true);
        var outer = Child(room, "OuterPortal", false).AddComponent<OuterPortal>();
        outer.returnPosRef = Child(room, "OuterReturnPoint").transform;
        outer.returnPosRef.position = new Vector3(-5, 0, 30);
        outer.gameObject.SetActive(true);
        return portal;
    }

    [Fact]
    public void CityPortalSendsThePlayerIntoTheResumedEpisodeAndDeathBringsHimBack()
    {
        var player = BuildLevel();
        BuildEnemySetup(5);
        // A resume key of 1 makes the portal choose the second episode, index 1, and the key is
        // cleared to 0 once it has been used.
        CurrentSaveData.AddInt("RESUMEKEY", 1);
        var portal = BuildHub(BuildEpisode(6, 0), BuildEpisode(6, 1));
        var room = portal.transform.parent.gameObject;
        // The player starts inside the hub room, which is switched off while the city runs and
        // switched back on after death.
        player.transform.parent = room.transform;
        Engine.Step();
        Assert.True(portal.buttons[1].activeSelf);
        Assert.Equal(Color.white, portal.buttons[1].GetComponent<Image>().color);
        // The player holds one pickup in the hub, ten inside the city, and one again after death.
        Assert.Equal(1, player.GetPickupList().Length);

        portal.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        var sms = StageMotherSystem.instance;
        Assert.Equal(1, sms.episodeIndex);
        Assert.Equal(sms.transform, player.transform.parent);
        Assert.Equal(0, CurrentSaveData.GetInt("RESUMEKEY"));
        Assert.Equal(10, player.GetPickupList().Length);
        RunUntil(() => !StageMotherSystem.isLoading);
        Assert.False(room.activeSelf);
        Assert.True(StageMotherSystem.CityMode);

        // A lethal hit followed by TriggerEvent1 on the biped helper carries out the death; one
        // more frame then returns the player to the hub and destroys the stage.
        player.ApplyDamage(6666);
        player.ikBipedHelper.TriggerEvent1();
        Engine.Step();
        Assert.True(room.activeSelf);
        Assert.Equal(room.transform, player.transform.parent);
        Assert.Equal(new Vector3(5, 0, -5), player.transform.position);
        Assert.False(StageMotherSystem.CityMode);
        Assert.True(sms == null);
        Assert.Equal(1, player.GetPickupList().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BossTeleporterTravelsAFullRunToTheNextEpisodeOrReturnsThroughTheOuterPortal(bool fullRun)
    {
        var player = BuildLevel();
        BuildEnemySetup(5);
        var portal = BuildHub(BuildEpisode(6, 0));
        Engine.Step();
        portal.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        var first = StageMotherSystem.instance;
        // The two cases below differ only in isFullRun, which decides where the boss teleporter
        // sends the player.
        first.isFullRun = fullRun;
        RunUntil(() => !StageMotherSystem.isLoading);
        // The teleporter is built inactive under the first stage, so its renderers, save data and
        // next episode are set before it switches on.
        var teleporter = Child(first.gameObject, "BossTeleporter", false).AddComponent<BossTeleporter>();
        teleporter.renderers = new GameObject[0];
        teleporter.dataToSave = new DoubleStringData[0];
        teleporter.nextEpisode = BuildEpisode(6, 2);
        teleporter.gameObject.SetActive(true);
        // 4.5 seconds of play pass before the player steps in, and 40 money is recorded for the
        // profit check.
        Run(4.5f);
        MainPlayer.instance.totalMoney = 40;

        teleporter.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        Run(0.2f);
        // In both cases the first stage is destroyed within 0.2 seconds.
        Assert.True(first == null);
        if (fullRun)
        {
            Assert.Equal(2, StageMotherSystem.instance.episodeIndex);
            // A full run moves on to episode index 2 and stores that index as the resume key.
            Assert.Equal(2, CurrentSaveData.GetInt("RESUMEKEY"));
            Assert.Equal(StageMotherSystem.instance.transform, player.transform.parent);
            Assert.True(StageMotherSystem.CityMode);
        }
        else
        {
            Assert.True(StageMotherSystem.instance == null);
            Assert.Equal(new Vector3(-5, 0, 30), player.transform.position);
            Assert.True(portal.transform.parent.gameObject.activeSelf);
            // Otherwise the player comes back at the outer portal's return point, and the 40 money
            // is stored as profit.
            Assert.Equal(40, CurrentSaveData.GetInt("STORED_PROFIT"));
        }
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Creates a named child of parent placed at (x, 0, z).
    /// </summary>
    static Transform At(GameObject parent, string name, float x, float z)
    {
        var t = Child(parent, name).transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// Fills the entrance and exit door scripts through reflection, by field name, so T must have
    /// the public fields doorsToClose, doorsRefs, collidersToEnable, trainLevelSCript and
    /// doorSound. If a field is missing, GetField returns null and SetValue throws.
    /// </summary>
    static T Doors<T>(GameObject metro, string name, TrainLevelMainScript train) where T : Component
    {
        var obj = Child(metro, name, false);
        var doors = obj.AddComponent<T>();
        var type = typeof(T);
        type.GetField("doorsToClose").SetValue(doors, new[] { At(obj, "DoorL", -3, 0), At(obj, "DoorR", 3, 0) });
        type.GetField("doorsRefs").SetValue(doors, new[] { At(obj, "ShutL", -1, 0), At(obj, "ShutR", 1, 0) });
        // The blocker starts active only for Exit; the metro test expects the entrance to switch
        // its blocker on and the exit to switch its blocker off.
        type.GetField("collidersToEnable").SetValue(doors, new[] { Child(obj, "Blocker", name == "Exit") });
        type.GetField("trainLevelSCript").SetValue(doors, train);
        type.GetField("doorSound").SetValue(doors, obj.AddComponent<AudioSource>());
        obj.SetActive(true);
        return doors;
    }

    /// <summary>
    /// Builds a train door with one leaf at x 0, whose open position is x 2.
    /// </summary>
    static DoorAuto TrainDoor(GameObject metro, string name)
    {
        var obj = Child(metro, name, false);
        obj.AddComponent<AudioSource>();
        var door = obj.AddComponent<DoorAuto>();
        door.doors = new[] { At(obj, "Leaf", 0, 0) };
        door.endPos = new[] { At(obj, "Open", 2, 0) };
        obj.SetActive(true);
        return door;
    }

    [Fact]
    public void MetroRideRunsFromTheEntranceThroughTheTravelToTheExit()
    {
        // Fourteen block rows make the stage long enough to include row 13, which is checked
        // during the ride.
        var sms = EnterCity(out var player, 14);
        var metro = new GameObject("Metro");
        metro.SetActive(false);
        var train = metro.AddComponent<TrainLevelMainScript>();
        train.stationIntro = Child(metro, "StationIntro");
        train.stationOutro = Child(metro, "StationOutro");
        train.onTravelObject = Child(metro, "OnTravel");
        var rail = Part<RailParallax>(metro, "Rails");
        rail.railObject = Child(rail.gameObject, "Rail");
        rail.numObjs = 3;
        train.railParallax = new[] { rail };
        var sound = train.metroAmbientSound = Part<MetroAmbientsound>(metro, "Ambient");
        sound.metroAmbientSound = sound.gameObject.AddComponent<AudioSource>();
        sound.metroPlacedSounds = new AudioSource[0];
        sound.metroStart = new AudioClip { name = "start" };
        sound.metroEnding = new AudioClip { name = "ending" };
        train.doorAuto = TrainDoor(metro, "TrainDoor");
        train.doorAutoFinal = TrainDoor(metro, "FinalDoor");
        var tunnel = Part<MetroParallax>(metro, "Tunnel");
        tunnel.parts = new[] { Child(tunnel.gameObject, "TunnelA"), Child(tunnel.gameObject, "TunnelB") };
        tunnel.altTracks1 = new[] { Child(tunnel.gameObject, "Junction", false) };
        tunnel.partsLoop = tunnel.altPartsLoop = 1;
        // The metro is switched on once its stations, rails, ambient sound, train doors and tunnel
        // are set; the entrance and exit are built afterwards.
        metro.SetActive(true);
        var entrance = Doors<MetroEntranceDetection>(metro, "Entrance", train);
        var exit = Doors<MetroExitDetection>(metro, "Exit", train);
        Engine.Step();
        Assert.False(train.stationOutro.activeSelf);
        Assert.False(train.onTravelObject.activeSelf);
        // Before anyone enters, the outro and the travel scene are off and the train door is
        // locked.
        Assert.True(train.doorAuto.isLocked);

        entrance.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        Assert.True(entrance.collidersToEnable[0].activeSelf);
        Assert.Equal("start", sound.metroAmbientSound.clip.name);
        // Two seconds after entering, the entrance doors have closed from -3 to their ref at -1
        // and the travel scene has replaced the intro. The train door has opened to 2 and the rail
        // has moved forward.
        Run(2);
        Assert.Equal(-1f, entrance.doorsToClose[0].position.x, 1);
        Assert.True(train.onTravelObject.activeSelf);
        Assert.False(train.stationIntro.activeSelf);
        Assert.Equal(2f, train.doorAuto.doors[0].position.x, 1);
        Assert.True(rail.railObject.transform.position.z > 0);
        // Row 13 stays hidden during the ride, even with the player moved to z 84.
        player.SetPosition(new Vector3(0, 1, 84));
        Run(0.5f);
        Assert.All(Row(sms, 13), g => Assert.False(g.activeSelf));

        exit.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        Assert.False(train.onTravelObject.activeSelf);
        Assert.True(train.doorAutoFinal.isLocked);
        Assert.Equal("ending", sound.metroAmbientSound.clip.name);
        // The outro station appears between 10 and 13 seconds after the player reaches the exit.
        Run(10);
        Assert.False(train.stationOutro.activeSelf);
        Run(3);
        Assert.True(train.stationOutro.activeSelf);
        Assert.False(exit.collidersToEnable[0].activeSelf);
        Assert.Equal(1f, exit.doorsToClose[1].position.x, 1);
        // Once out, the exit blocker is off and its right door sits at its ref of 1. Row 13 is
        // shown and the junction track is on.
        Assert.All(Row(sms, 13), g => Assert.True(g.activeSelf));
        Assert.True(tunnel.altTracks1[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EpisodeBuiltAgainLaysItsStagesAndBossOnce()
    {
        BuildLevel();
        BuildEnemySetup(5);
        var episode = (BlueprintEpisode)Generator(new GameObject("Blueprints"), "episode");
        // Building the same episode twice must give the same number of tiles both times and must
        // not change the number of stages, which stays at two.
        int tiles = episode.Build().Length;
        Assert.Equal(tiles, episode.Build().Length);
        Assert.Equal(2, episode.stages.Count);
    }

    [Fact]
    public void PropsWithNoVariantTheRatingAllowsBuildNone()
    {
        Random.InitState(1);
        BuildLevel();
        BuildEnemySetup(5);
        MainCore.instance.rating = MainCore.Rating.Everyone;
        var episode = BuildEpisode(30);
        // The only wall-random variant left is rated Mature, so under Everyone no wall random may
        // be built.
        episode.GetComponentInChildren<BP_SquareTile>().roadWallRandoms.typesAvailable = new[] { Tile("Graffiti", Engine.CreateAsset("Graffiti"), MainCore.Rating.Mature) };
        var sms = Object.Instantiate(episode).GetComponent<StageMotherSystem>();
        RunUntil(() => !StageMotherSystem.isLoading);
        Assert.DoesNotContain(sms.GetComponentsInChildren<Transform>(true), t => t.name == "Graffiti");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RailPiecesKeepTheirSpacingAsTheyLoop()
    {
        var rail = Make<RailParallax>("Rails");
        rail.railObject = new GameObject("Rail");
        rail.railObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        rail.numObjs = 3;
        Engine.Step();
        for (int i = 0; i < 40; i++) rail.UpdateSpeed(1.5f);

        var z = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Rail(") || t.name == "Rail").Select(t => t.position.z).OrderBy(v => v).ToArray();
        // The original piece plus numObjs copies makes 4 pieces. Sorted by z, they must sit 8
        // units apart, with the first between 0 and 8.
        Assert.Equal(4, z.Length);
        Assert.All(z.Skip(1).Zip(z, (b, a) => b - a), d => Assert.Equal(8f, d, 2));
        Assert.InRange(z[0], 0f, 8f);
    }
}
