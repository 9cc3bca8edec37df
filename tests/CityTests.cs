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
    static GameObject Child(GameObject parent, string name, bool active = true) => Scenes.Child(parent, name, active);

    /// <summary>The in-game systems a level scene holds: core, camera, HUDs, blinker, parallax, enemy setup, and the player.</summary>
    static ActorCC BuildLevel()
    {
        var core = new GameObject("MainCore");
        core.SetActive(false);
        var mc = core.AddComponent<MainCore>();
        mc.audioMixer = new AudioMixer { name = "Master" };
        mc.screenPauseOn = Child(core, "ScreenPause", false);
        mc.titleScreenBase = Child(core, "TitleScreenBase");
        mc.incontrolInputModule = Child(core, "EventSystem").AddComponent<InControl.InControlInputModule>();
        core.SetActive(true);
        new GameObject("PlayerSystem").AddComponent<PlayerSystem>();
        new GameObject("LayerData").AddComponent<LayerData>();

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
        var ph = hud.AddComponent<PlayerHUD>();
        ph.savingGameMessage = Child(hud, "Saving");
        ph.screenCursor = Child(hud, "Cursor").AddComponent<ScreenHudCursor>();
        ph.screenCursor.hairs = new RectTransform[0];
        var loc = Child(hud, "Location");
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
        actor.ikBipedHelper = ik;
        actor.animator = animator;
        actor.aimTarget = Child(player, "AimTarget").transform;
        actor.aimHandle = Child(player, "AimHandle").transform;
        actor.aniPackStandard = ScriptableObject.CreateInstance<AniPacker>();
        player.AddComponent<MainPlayer>();
        var control = player.AddComponent<Controller_Player>();
        control.camera = cam.GetComponent<Camera>();
        control.cc = new[] { player.AddComponent<CapsuleCollider>() };
        player.SetActive(true);
        return actor;
    }

    static BoundsCoord Rect(float x, float z, float size)
    {
        // Unity fills serialized fields without a constructor; BoundsCoord has only its copy form.
        var r = (BoundsCoord)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(BoundsCoord));
        r.position = new Vector3(x, 0, z);
        r.bounds = new Vector3(size, 0, size);
        return r;
    }

    static StageData Tile(string name, GameObject prefab, MainCore.Rating rating = MainCore.Rating.Everyone, params BoundsCoord[] rects) =>
        new StageData { name = name, prefabLink = prefab, typesAvailable = new StageData[0], rating = rating, spawnRects = rects.ToList() };

    static T Part<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    /// <summary>A street enemy prefab worth the given value, and the GameSetupData that hands it out with barricades.</summary>
    static void BuildEnemySetup(float enemyValue)
    {
        var setupObj = new GameObject("GameSetupData");
        var setup = setupObj.AddComponent<GameSetupData>();
        var enemy = Engine.CreateAsset("Thug", g => g.AddComponent<Actor>().value = enemyValue);
        var pack = Part<EnemyTribePack>(setupObj, "StreetPack");
        pack.pool = new[] { enemy.GetComponent<Actor>() };
        setup.episode1Enemies = Part<EnemySetup>(setupObj, "Episode1");
        setup.episode1Enemies.enemyRooster = new[] { pack };
        setup.episode1Enemies.barricadeLinks = new[] { Engine.CreateAsset("Barricade") };
    }

    /// <summary>A generated block of the given rows: road cells by BP_SquareTile (pieces, lights, barricades, wall props with
    /// one variant per rating), buildings from a four-part set.</summary>
    static BlueprintCityBlock CityBlock(GameObject holder, int rows)
    {
        var street = Engine.CreateAsset("Street");
        var block = Part<BlueprintCityBlock>(holder, "Block");
        block.tilesZ = rows;
        var set = Part<BuildingSetData>(holder, "Houses");
        set.sData = Tile("House", null);
        set.sData.typesAvailable = Enumerable.Range(0, 4).Select(i => Tile("House" + i, Engine.CreateAsset("House" + i))).ToArray();
        block.listBuildings = new[] { set };
        block.listRoads = new[] { Tile("Road", street) };
        block.listAlts = new[] { Tile("Gap", street) };
        block.extraFillers = new BP_Filler[0];
        block.tilesetInnerBuild = Part<BP_Filler>(holder, "Inner");
        var roads = block.tileSetRoads = Part<BP_SquareTile>(holder, "Roads");
        roads.tileFilled = roads.tileEmpty = roads.tileHalf = roads.tileCornerIn = roads.tileCornerOut = new[] { Tile("Piece", Engine.CreateAsset("RoadPiece")) };
        roads.blankObjRef = Engine.CreateAsset("RoadCell", g =>
        {
            var cell = g.AddComponent<StageDataComponent>();
            cell.spawnRects.Add(Rect(0, 0, 4));
            cell.typesAvailable = new StageData[0];
        }).GetComponent<StageDataComponent>();
        roads.streetLight = Engine.CreateAsset("StreetLight");
        var props = Engine.CreateAsset("Props", g => g.AddComponent<StageDataComponent>().typesAvailable = new[]
        {
            Tile("Bin", Engine.CreateAsset("Bin")), Tile("Poster", Engine.CreateAsset("Poster"), MainCore.Rating.Teen), Tile("Graffiti", Engine.CreateAsset("Graffiti"), MainCore.Rating.Mature),
        });
        roads.roadWallRandoms = roads.roadWallSidewalkElements = roads.mailbox = props.GetComponent<StageDataComponent>();
        return block;
    }

    /// <summary>An episode prefab: StageMotherSystem whose queue holds a district of a hand-made entrance (its gate starts
    /// the location LOC_GATE, the row after it has spawn rects) and a generated block, with start camera, Scanwall and parallax.</summary>
    static GameObject BuildEpisode(int blockRows, int index = 0) => Engine.CreateAsset("Episode" + index, root =>
    {
        var sms = root.AddComponent<StageMotherSystem>();
        sms.episodeIndex = index;
        sms.startCamera = Part<Camera>(root, "StartCamera");
        var holder = Child(root, "Blueprints");
        var street = Engine.CreateAsset("Street");
        var entrance = Part<BlueprintHardCoded>(holder, "Entrance");
        var wall = Tile("Wall", Engine.CreateAsset("Wall"));
        var walk = Tile("Walk", street, rects: Rect(0, 0, 4));
        entrance.lines = new[] { new HC_Line { line = new[] { wall, Tile("Gate_LOC_LOC_GATE", Engine.CreateAsset("Gate")), wall } }, new HC_Line { line = new[] { walk, walk, walk } } };
        var district = Part<BlueprintDistrict>(holder, "District");
        district.cityBlueprint = entrance;
        district.blocks = new Blueprint[] { CityBlock(holder, blockRows) };
        sms.bluepringQueue = new Blueprint[] { district };

        var scanwall = Child(root, "Scanwall");
        scanwall.transform.position = new Vector3(0, 0, -24);
        scanwall.AddComponent<AudioSource>();
        scanwall.AddComponent<Scanwall>();
        var parallax = Part<BuildingParallaxSystem>(root, "Parallax");
        parallax.parallaxObjects = new ParallaxObject[0];
        parallax.leaveMeeee = Child(parallax.gameObject, "Leave").transform;
        parallax.alwaysFarTransform = Child(parallax.gameObject, "Far").transform;
    });

    static int RunUntil(System.Func<bool> done, int maxFrames = 600)
    {
        for (int i = 1; i <= maxFrames; i++) { Engine.Step(); if (done()) return i; }
        return -1;
    }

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

        var sms = Object.Instantiate(BuildEpisode(14)).GetComponent<StageMotherSystem>();
        StageMotherSystem.TeleportThis(player.gameObject);
        var loadbar = GeneralHud.instance.loadStageScreen.loadbar;
        Assert.Equal(15, RunUntil(() => loadbar.fillAmount == 15f / 16));
        Assert.Equal(16, RunUntil(() => !StageMotherSystem.isLoading) + 15);
        Assert.False(loadbar.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "Wall", "Gate", "Wall" }, Row(sms, 0).Select(g => g.name));
        Assert.Equal(new[] { -12f, 0f, 12f }, Row(sms, 15).Select(g => g.transform.position.x));
        Assert.DoesNotContain(Enumerable.Range(0, 16).SelectMany(z => Row(sms, z)), g => g.activeSelf);

        Input.SetKey(KeyCode.W, true);
        Run(1);
        Assert.All(Row(sms, 7), g => Assert.True(g.activeSelf));
        Assert.All(Row(sms, 11), g => Assert.False(g.activeSelf));
        Assert.Equal("LOC_GATE", PlayerHUD.instance.hudLocation.textLocationName.text);
        Run(8);
        Assert.All(Row(sms, 11), g => Assert.True(g.activeSelf));

        var enemies = Object.FindObjectsOfType<Actor>().Where(a => !a.isMainPlayer).ToArray();
        Assert.NotEmpty(enemies);
        Assert.All(enemies, e => Assert.True(e.transform.parent == sms.transform && e.transform.position.z > 3 * StageMotherSystem.tileSize - 3));
        int meters = Mathf.CeilToInt(player.transform.position.z);
        Assert.True(meters > 30);
        Assert.Equal("score: " + meters + "\nbest: 0", StageMotherSystem.GetScoreText());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadingHidesEachRowPastTheRenderLimitOnceBuilt()
    {
        BuildLevel();
        BuildEnemySetup(5);
        Engine.Step();
        var sms = Object.Instantiate(BuildEpisode(8)).GetComponent<StageMotherSystem>();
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
        Random.InitState(1);
        BuildLevel();
        BuildEnemySetup(5);
        MainCore.instance.rating = rating;
        var sms = Object.Instantiate(BuildEpisode(30)).GetComponent<StageMotherSystem>();
        RunUntil(() => !StageMotherSystem.isLoading);
        var props = sms.GetComponentsInChildren<Transform>(true).Select(t => t.name).Where(n => n == "Bin" || n == "Poster" || n == "Graffiti");
        Assert.Equal(kept, string.Join(",", props.Distinct().OrderBy(n => n)));
    }
}
