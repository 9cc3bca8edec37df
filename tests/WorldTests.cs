// Jobs 35-39 and 41: doors and lifts, TV and DVD, audio, camera, weather, visual helpers.
using System.Collections.Generic;
using System.IO;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

/// <summary>
/// Checks world props and effects: lifts, the DVD player and TVs, ambient and music audio, the game
/// camera's field of view, weather, wires, IK hands, tints, the screen blink and a post-process
/// effect. Build creates each component on an inactive object and fills its scene fields before
/// activating it, so Awake and OnEnable see a finished setup. Point supplies bare transforms to
/// serve as stops, trays and targets. Tests that need the title scene's MainCore call Core first.
/// Most tests then step or run the engine and read positions, sprites, audio sources or command
/// buffers back.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>Adds T to a new object with its scene fields set before it wakes.</summary>
    static T Build<T>(System.Action<T> set) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // Awake and OnEnable run only when the object is activated below, after set has filled the
        // fields.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>A DVD player with a disc holding the program in its tray, wired to the TVs.</summary>
    static void DvdPlaying(GameObject program, params Set_TV[] tvs)
    {
        // The disc is built first, so the DVD player already holds it as currentDisc when it
        // wakes.
        var disc = Build<PK_DvdDisc>(d =>
        {
            d.gameObject.AddComponent<Rigidbody>();
            d.colliders = new Collider[] { d.gameObject.AddComponent<BoxCollider>() };
            d.programToInstall = program;
        });
        Build<Set_DVD>(d =>
        {
            // Two tray stops: the out stop one unit along z, the in stop at the origin.
            d.dvdtray_refs = new[] { Point("TrayOut", new Vector3(0, 0, 1)), Point("TrayIn", Vector3.zero) };
            d.dvdTray = Point("Tray", Vector3.zero);
            d.discPosRef = Point("DiscPos", Vector3.zero);
            d.tvsConnected = tvs;
            d.currentDisc = disc;
        });
    }

    static Transform Point(string name, Vector3 pos, float yaw = 0)
    {
        var t = new GameObject(name).transform;
        t.position = pos;
        // The yaw turns the point about the vertical axis; wires and hand targets use it to face a
        // direction.
        t.rotation = Quaternion.Euler(0, yaw, 0);
        return t;
    }

    /// <summary>The title scene's MainCore, awake as the game leaves it.</summary>
    static MainCore Core()
    {
        Scenes.BuildMainMenu();
        // Steps at most 100 frames until the title menu is showing.
        for (int i = 0; i < 100 && !MainCore.instance.titleScreenMenu.activeSelf; i++) Engine.Step();
        return MainCore.instance;
    }

    [Fact]
    public void ButtonSendsTheLiftUpAndBackDownAlongItsWay()
    {
        int arrivals = 0;
        var lift = Build<ElevatorDXSet>(e =>
        {
            // Three stops five units apart on y.
            e.elevatorPositions = new[] { Point("Stop0", Vector3.zero), Point("Stop1", new Vector3(0, 5, 0)), Point("Stop2", new Vector3(0, 10, 0)) };
            e.elevatorPlatform = Point("Platform", Vector3.zero);
            e.elevatorArriveEvents = new[] { new UnityEvent() };
        });
        lift.elevatorArriveEvents[0].AddListener(() => arrivals++);
        // The button forwards each press to the lift under the name held in messageToSend.
        var button = Build<InteractableButton>(b => { b.objectToSendMessage = lift.gameObject; b.messageToSend = "PressIt3"; });

        button.gameObject.SendMessage("PressIt");
        // Half a second in, the platform is near y 5, and by 1.5 seconds it stands at y 10, which
        // is roughly ten units per second.
        Run(0.5f);
        Assert.InRange(lift.elevatorPlatform.position.y, 4f, 6f);
        Run(1f);
        Assert.Equal(10f, lift.elevatorPlatform.position.y, 3);

        button.messageToSend = "PressIt1";
        // Going down from y 10, a quarter second later it is between 7 and 8, and it ends at y 0.
        // That gives one arrival per trip, two in all.
        button.gameObject.SendMessage("PressIt");
        Run(0.25f);
        Assert.InRange(lift.elevatorPlatform.position.y, 7f, 8f);
        Run(1f);
        Assert.Equal(0f, lift.elevatorPlatform.position.y, 3);
        Assert.Equal(2, arrivals);
    }

    [Fact]
    public void TwoStopLiftAnnouncesItsArrivalOnceWhileItStaysUp()
    {
        int arrivals = 0;
        var lift = Build<ElevatorSet>(e =>
        {
            e.elevatorPositions = new[] { Point("Down", Vector3.zero), Point("Up", new Vector3(0, 5, 0)) };
            e.elevatorPlatform = Point("Platform", Vector3.zero);
            e.elevatorArriveEvents = new[] { new UnityEvent() };
        });
        lift.elevatorArriveEvents[0].AddListener(() => arrivals++);

        // PressIt goes straight to the lift, not through a button. Three seconds gets the platform
        // to the top, and the arrival event must fire only once while it stays there.
        lift.gameObject.SendMessage("PressIt");
        Run(3f);

        Assert.Equal(5f, lift.elevatorPlatform.position.y, 3);
        Assert.Equal(1, arrivals);
    }

    [Fact]
    public void DiscInTheTrayPlaysItsProgramOnTheTv()
    {
        Core();
        // The off sprite is 128 wide and the program's frame 64. Showing the frame at the same
        // width therefore needs a scale of 128 / 64 = 2.
        var off = new Sprite { name = "Off", rect = new Rect(0, 0, 128, 96) };
        var frame = new Sprite { name = "Frame", rect = new Rect(0, 0, 64, 48) };
        var tv = Build<Set_TV>(t =>
        {
            t.screenSprite = new GameObject("Screen").AddComponent<SpriteRenderer>();
            t.screenSprite.sprite = off;
            t.screenOff = off;
        });
        var program = Engine.CreateAsset("Program", g =>
        {
            var p = g.AddComponent<DvdProgram_AnimatorVideo>();
            p.spriteRenderer = g.AddComponent<SpriteRenderer>();
            p.spriteRenderer.sprite = frame;
        });
        DvdPlaying(program, tv);

        // The test waits two seconds for the disc to load and the TV to switch to AV.
        Run(2f);

        Assert.Equal(Set_TV.TvMode.AV, tv.currentTvMode);
        Assert.Same(frame, tv.screenSprite.sprite);
        Assert.Equal(2f, tv.screenSprite.transform.localScale.x, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AmbientZoneAroundThePlayerTakesOverFromTheGlobalSound()
    {
        var core = Core();
        // The ambient volume of 0.5 is the level that the active source is compared against.
        core.volumeAmbient = 0.5f;
        var player = Make<MainPlayer>("Player");
        var city = new AudioClip { name = "City" };
        var rain = new AudioClip { name = "Rain" };
        Build<AmbientSoundVolume>(v => { v.isGlobal = true; v.clip = city; });
        // The rain zone sits at x 100 with a 10 by 10 rect; the player later moves to x 104, which
        // must count as inside it.
        Build<AmbientSoundVolume>(v => { v.transform.position = new Vector3(100, 0, 0); v.bounds = new Rect(0, 0, 10, 10); v.clip = rain; });

        Engine.Step();
        var sources = AmbientSoundVolume.instance.GetComponents<AudioSource>();
        Assert.Same(city, sources[0].clip);
        Assert.Equal(0.5f, sources[0].volume, 3);

        // Inside the zone, rain moves to the first source at the ambient volume, and city drops to
        // the second source at 0.
        player.transform.position = new Vector3(104, 0, 0);
        Engine.Step();
        sources = AmbientSoundVolume.instance.GetComponents<AudioSource>();
        Assert.Same(rain, sources[0].clip);
        Assert.Equal(0.5f, sources[0].volume, 3);
        Assert.Same(city, sources[1].clip);
        Assert.Equal(0f, sources[1].volume, 3);
    }

    [Fact]
    public void MusicPlayerPlaysTheFolderOneSongAfterAnother()
    {
        var folder = Path.Combine(saveDir, "Music");
        Directory.CreateDirectory(folder);
        // Two files of 16 zero bytes named .ogg; only their names are checked.
        File.WriteAllBytes(Path.Combine(folder, "first.ogg"), new byte[16]);
        File.WriteAllBytes(Path.Combine(folder, "second.ogg"), new byte[16]);
        var music = Build<MusicPlayer>(m => { m.ingameMusicFolder = folder; m.musicPlayer = m.gameObject.AddComponent<AudioSource>(); });

        Engine.Step();
        // The first song may be either file, because listing order is not fixed.
        var first = music.musicPlayer.clip.name;
        Assert.Contains(first, new[] { "first", "second" });
        Assert.True(music.musicPlayer.isPlaying);

        // After the source is stopped, the player must move on to the other song within 1.2
        // seconds.
        music.musicPlayer.Stop();
        Run(1.2f);
        Assert.Contains(music.musicPlayer.clip.name, new[] { "first", "second" });
        Assert.NotEqual(first, music.musicPlayer.clip.name);
        Assert.True(music.musicPlayer.isPlaying);
    }

    [Fact]
    public void MusicPlayerGetsPastAMetaEntryListedFirst()
    {
        // A listing's order isn't fixed: take the first folder whose listing puts the .meta entry first.
        string folder = null, song = null;
        // Tries up to 20 folders, alternating which file is written first, until one folder's
        // listing puts the .meta entry first; song keeps that folder's name.
        for (int i = 0; i < 20 && folder == null; i++)
        {
            var dir = Directory.CreateDirectory(Path.Combine(saveDir, "Music" + i));
            song = "theme" + i;
            foreach (var name in i % 2 == 0 ? new[] { song + ".ogg.meta", song + ".ogg" } : new[] { song + ".ogg", song + ".ogg.meta" })
                File.WriteAllBytes(Path.Combine(dir.FullName, name), new byte[16]);
            if (dir.GetFiles()[0].Name.EndsWith(".meta")) folder = dir.FullName;
        }
        Assert.NotNull(folder);
        var music = Build<MusicPlayer>(m => { m.ingameMusicFolder = folder; m.musicPlayer = m.gameObject.AddComponent<AudioSource>(); });

        Run(1.5f);
        // The player must get past the .meta entry and play the song, whose clip name has no
        // extension.
        Assert.Equal(song, music.musicPlayer.clip.name);
        Assert.True(music.musicPlayer.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelTrackResumesWhereItWasAfterTheTransformationTrack()
    {
        Core();
        var level = new AudioClip { name = "Level" };
        var music = Build<MusicPlayerIngame>(m =>
        {
            m.gameObject.AddComponent<AudioSource>();
            m.tracks = new[] { level };
            m.transformationTracks = new[] { new AudioClip { name = "SLiza" } };
        });
        Engine.Step();
        var source = music.GetComponent<AudioSource>();
        // The playback position before the transformation track starts.
        source.time = 42f;

        // The transformation track replaces the level track. Once it stops, one step must bring
        // back the level clip, still at 42 seconds and playing.
        MusicPlayerIngame.PlayTransformationMusic();
        Assert.Equal("SLiza", source.clip.name);
        source.Stop();
        Engine.Step();
        Assert.Same(level, source.clip);
        Assert.Equal(42f, source.time);
        Assert.True(source.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RandomClipOnEnableCanBeTheLastClip()
    {
        // Seed 7, two clips and twenty enables; B, the last clip, must come up at least once.
        Random.InitState(7);
        var go = new GameObject("Crowd");
        go.SetActive(false);
        var source = go.AddComponent<AudioSource>();
        go.AddComponent<RandomizeAudioClipOnEnable>().clips = new[] { new AudioClip { name = "A" }, new AudioClip { name = "B" } };

        var heard = new HashSet<string>();
        for (int i = 0; i < 20; i++)
        {
            go.SetActive(true);
            // The clip is read while the object is active, right after the enable picks it.
            heard.Add(source.clip.name);
            go.SetActive(false);
        }

        Assert.Contains("B", heard);
    }

    [Fact]
    public void GameCameraTurnsTheHorizontalFovSettingIntoItsFieldOfView()
    {
        // A horizontal FOV of 100 on a 2:1 camera works out as follows: tan 50° ≈ 1.192, divided
        // by the aspect 2 gives ≈ 0.596, atan ≈ 30.8°, doubled ≈ 61.6° vertical.
        Core().SetFOV(100f);
        var weapon = new GameObject("WeaponCamera");
        // The weapon camera gets a PostProcessLayer before GameCamera wakes.
        weapon.AddComponent<PostProcessLayer>();
        var cam = Build<GameCamera>(c =>
        {
            c.gameObject.AddComponent<Camera>().aspect = 2f;
            c.weaponCamera = weapon.AddComponent<Camera>();
            c.otherScreenFilters = new MonoBehaviour[0];
        });

        Engine.Step();

        float expected = 2 * Mathf.Atan(Mathf.Tan(50f * Mathf.Deg2Rad) / 2f) * Mathf.Rad2Deg;
        Assert.Equal(expected, cam.GetComponent<Camera>().fieldOfView, 3);
    }

    [Fact]
    public void WeatherSetsItsRainAndSnowWhenEnabledAndClearsThemWhenDisabled()
    {
        var precipitation = Make<PrecipitationManager>();
        // A single weather entry with rain 0.8 and snow 0.3, expected on the precipitation manager
        // after one second.
        var weather = Build<WeatherSystem>(w => w.weathers = new[] { new WeatherData { rainStrength = 0.8f, snowStrength = 0.3f } });

        Run(1f);
        Assert.Equal(0.8f, precipitation.rain.amount, 3);
        Assert.Equal(0.3f, precipitation.snow.amount, 3);

        // Disabling takes effect at once, with no step in between: both amounts drop to 0.
        weather.gameObject.SetActive(false);
        Assert.Equal(0f, precipitation.rain.amount);
        Assert.Equal(0f, precipitation.snow.amount);
    }

    [Fact]
    public void FacingWirePointsNearbyHangASaggingWire()
    {
        AlleyWireSystem Wire(Vector3 pos, float yaw) => Build<AlleyWireSystem>(w =>
        {
            w.transform.position = pos;
            w.transform.rotation = Quaternion.Euler(0, yaw, 0);
            // Each wire point holds a five-point LineRenderer.
            w.gameObject.AddComponent<LineRenderer>().positionCount = 5;
        });
        var a = Wire(Vector3.zero, 0);
        // a faces +z at the origin, and b sits ten units ahead, turned 180 degrees to face back at
        // it.
        var b = Wire(new Vector3(0, 0, 10), 180);

        Engine.Step();

        var line = a.GetComponent<LineRenderer>();
        // a's line runs from its own position to b's. The middle point, index 2, hangs 1.5 below
        // and 5.1 along as the sag.
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(0, -1.5f, 5.1f), line.GetPosition(2));
        Assert.Equal(b.transform.position, line.GetPosition(4));
    }

    [Fact]
    public void HeldItemPutsEachHandOnItsOwnTarget()
    {
        var helper = Build<FinalIkBipedHelper>(h =>
        {
            h.aim = h.gameObject.AddComponent<AimIK>();
            h.look = h.gameObject.AddComponent<LookAtIK>();
            h.ik = h.gameObject.AddComponent<FullBodyBipedIK>();
            h.ik.solver.leftHandEffector.bone = Point("LeftHand", Vector3.left);
            h.ik.solver.rightHandEffector.bone = Point("RightHand", Vector3.right);
            h.onHandsItem = Point("Gun", Vector3.forward).gameObject;
            h.aimTransform = h.onHandsItem.transform;
            // The two hand targets have different yaws, 90 and -30, so a swapped hand would show
            // in the rotations checked below.
            h.rightHandTarget = Point("Grip", Vector3.forward, 90);
            h.leftHandTarget = Point("Barrel", Vector3.forward * 2, -30);
        });

        Engine.Step();

        Assert.Empty(Engine.Exceptions);
        // Each effector's rotation must equal its own hand's target rotation.
        Assert.Equal(helper.leftHandTarget.rotation, helper.ik.solver.leftHandEffector.rotation);
        Assert.Equal(helper.rightHandTarget.rotation, helper.ik.solver.rightHandEffector.rotation);
    }

    [Fact]
    public void TintFadesAlikeOnEveryRendererBackToTheDefaultOverTwoSeconds()
    {
        var helper = Build<MeshColorHelper>(h => h.meshToBlink = new Renderer[] { Make<MeshRenderer>("Body"), Make<MeshRenderer>("Head") });
        // A strength of 0.5 mixes red halfway into white, giving (1, 0.5, 0.5), the same on both
        // renderers.
        helper.SetColor(Color.red, 0.5f);
        Assert.Equal(new Color(1, 0.5f, 0.5f), helper.GetCurrentColor(0));
        Assert.Equal(helper.GetCurrentColor(0), helper.GetCurrentColor(1));

        // At full strength the tint fades back over about two seconds. After one second green is
        // back to about 0.5, and after 2.1 seconds the colour is white.
        helper.SetColor(Color.red, 1);
        Run(1f);
        Assert.Equal(0.5f, helper.GetCurrentColor(1).g, 1);
        Run(1.1f);
        Assert.Equal(Color.white, helper.GetCurrentColor(0));
    }

    [Fact]
    public void ScreenBlinkFadesOutWithinASecond()
    {
        var blinker = Build<ScreenBlinker>(b => b.blinkImage = b.gameObject.AddComponent<UnityEngine.UI.Image>());
        // A one-second blink: the image is still on at 0.5 seconds and off by 0.9 seconds.
        ScreenBlinker.Blink(1);
        Run(0.5f);
        Assert.True(blinker.blinkImage.enabled);
        Run(0.4f);
        Assert.False(blinker.blinkImage.enabled);
    }

    [Fact]
    public void TvsListedAfterTheFirstMirrorItsProgram()
    {
        Core();
        var off = new Sprite { name = "Off", rect = new Rect(0, 0, 128, 96) };
        var frame = new Sprite { name = "Frame", rect = new Rect(0, 0, 64, 48) };
        Set_TV Tv(string name) => Build<Set_TV>(t =>
        {
            t.screenSprite = new GameObject(name).AddComponent<SpriteRenderer>();
            t.screenSprite.sprite = t.screenOff = off;
            // All three TVs start in AV mode, showing the off sprite.
            t.currentTvMode = Set_TV.TvMode.AV;
        });
        var tvs = new[] { Tv("Screen0"), Tv("Screen1"), Tv("Screen2") };
        var program = Engine.CreateAsset("Program", g => g.AddComponent<DvdProgram_AnimatorVideo>().spriteRenderer = g.AddComponent<SpriteRenderer>());
        program.GetComponent<SpriteRenderer>().sprite = frame;
        DvdPlaying(program, tvs);

        Run(2f);
        // Every listed TV, not only the first, must show the program's frame.
        Assert.All(tvs, tv => Assert.Same(frame, tv.screenSprite.sprite));
        var next = new Sprite { name = "Next", rect = new Rect(0, 0, 32, 24) };
        // Changing the program's sprite must reach every TV within 0.1 seconds. The third TV's new
        // scale is 128 / 32 = 4.
        Object.FindObjectOfType<DvdProgram_AnimatorVideo>().spriteRenderer.sprite = next;
        Run(0.1f);
        Assert.All(tvs, tv => Assert.Same(next, tv.screenSprite.sprite));
        Assert.Equal(4f, tvs[2].screenSprite.transform.localScale.x, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GrayscaleBlitsTheSourceToTheDestinationThroughItsSheet()
    {
        // Render target ids 1 and 2 let the blit's source and destination be told apart.
        var context = new PostProcessRenderContext { source = new UnityEngine.Rendering.RenderTargetIdentifier(1), destination = new UnityEngine.Rendering.RenderTargetIdentifier(2) };
        new GrayscaleRenderer { settings = ScriptableObject.CreateInstance<Grayscale>() }.Render(context);

        var blit = Assert.Single(context.command.blits);
        Assert.Equal(1, blit.source.nameID);
        Assert.Equal(2, blit.destination.nameID);
        // The single blit must run through a PropertySheet whose _Blend is 0.5 under fresh
        // Grayscale settings.
        Assert.Equal(0.5f, Assert.IsType<PropertySheet>(blit.material).properties.GetFloat("_Blend"));
    }
}
