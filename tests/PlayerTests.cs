// Jobs 13, 14, 18-21: player control, inventory, health, money, HUD and the SLiza form, on a player built as its prefab holds it.
using System.Linq;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-game scene's systems and the player prefab, with the fields their scene and prefab set.</summary>
internal static class Rig
{
    /// <summary>
    /// This passes straight through to Scenes.Child, so rig objects and scene objects are parented
    /// the same way.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true) => Scenes.Child(parent, name, active);

    /// <summary>
    /// The component is added while its object is inactive. The set callback therefore fills every
    /// field before activation runs the component's Awake and OnEnable, as a prefab's serialized
    /// fields would be. The component is returned for chaining.
    /// </summary>
    static T Build<T>(string name, System.Action<GameObject, T> set) where T : Component
    {
        var g = new GameObject(name);
        g.SetActive(false);
        var c = g.AddComponent<T>();
        set(g, c);
        g.SetActive(true);
        return c;
    }

    /// <summary>A small effect prefab as the pools and loaders hold them.</summary>
    public static GameObject Prefab(string name, System.Action<GameObject> build = null) => Engine.CreateAsset(name, g =>
    {
        // Every prefab made here carries a Rigidbody. MoneyBill below reads it back with
        // GetComponent, so removing this would leave rigidb null.
        g.AddComponent<Rigidbody>();
        build?.Invoke(g);
    });

    public static void World()
    {
        // The core is built first, and the singletons below are added on top of it.
        Scenes.BuildCore(false);
        new GameObject("StringMap").AddComponent<StringMap>();
        new GameObject("LayerData").AddComponent<LayerData>();
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("UpgradeSys").AddComponent<UpgradeSys>();
        new GameObject("SoundSpaceSim").AddComponent<SoundSpaceSim>();
        Build<PoolManager>("PoolManager", (g, pm) =>
        {
            var fx = Prefab("Effect");
            pm.sfxFleshHit = new AudioClip[0];
            // The roster gets one entry per ElementType value, all sharing the one effect prefab
            // and empty sound arrays. A lookup for any element type then finds an entry.
            pm.elementalRooster = System.Enum.GetValues(typeof(PoolManager.ElementType)).Cast<PoolManager.ElementType>()
                .Select(t => new ElementalRoosterData { elementType = t, elementRefs = new[] { fx }, smallElementRefs = new[] { fx }, sfxCollisions = new AudioClip[0], sfxDestroy = new AudioClip[0] }).ToArray();
        });
        // The pool gets an empty array for skeletonMesh, so the field is never left null.
        Build<GeneralPool>("GeneralPool", (g, gp) => gp.skeletonMesh = new ArmorPiece[0]);
        // The damage number prefab pairs the DamageNumber with a TextMesh on the same object. The
        // HUD test reads that text.
        Engine.RegisterResource("DamageNumber", Engine.CreateAsset("DamageNumber", g => g.AddComponent<DamageNumber>().text = g.AddComponent<TextMesh>()));
        for (int i = 1; i <= 3; i++)
        {
            // The three bill values are 1, 20 and 100, registered under the resource names
            // "misc/Money Bill1" to "Money Bill3".
            float value = i == 1 ? 1 : i == 2 ? 20 : 100;
            Engine.RegisterResource("misc/Money Bill" + i, Prefab("Money Bill" + i, g =>
            {
                var bill = g.AddComponent<MoneyBill>();
                bill.rigidb = g.GetComponent<Rigidbody>();
                // The sprite child starts inactive, as the bill's own code expects to switch it
                // on.
                bill.sprite = Child(g, "Sprite", false);
                bill.value = value;
            }));
        }
        Engine.RegisterResource("misc/AuraMoney", Prefab("AuraMoney"));
        Build<PlayerHUD>("PlayerHUD", (g, hud) =>
        {
            // The saving message is a child object with its TextMeshPro on it. The HUD test reads
            // it with GetComponentInChildren.
            hud.savingGameMessage = Child(g, "Saving");
            hud.savingGameMessage.AddComponent<TextMeshPro>();
            hud.textInteract = Child(g, "Interact").AddComponent<TextMeshPro>();
            // The nested Build returns the HudLocation, which is then parented under the
            // still-inactive HUD object, so its canvas group, dots and lines are in place before
            // the HUD wakes.
            hud.hudLocation = Build<HudLocation>("Location", (l, loc) =>
            {
                loc.transform.SetParent(g.transform);
                loc.textLocationName = Child(l, "Name").AddComponent<TextMeshProUGUI>();
                loc.canvasgroupo = l.AddComponent<CanvasGroup>();
                loc.dots = new[] { Child(l, "Dot0").AddComponent<Image>(), Child(l, "Dot1").AddComponent<Image>() };
                loc.lines = new[] { Child(l, "Line0").AddComponent<Image>(), Child(l, "Line1").AddComponent<Image>() };
            });
            hud.screenCursor = Build<ScreenHudCursor>("Cursor", (c, cur) =>
            {
                cur.transform.SetParent(g.transform);
                // There are two hairs, one up and one right, each starting 12 units from the
                // centre. The HUD test measures how far they spread with
                // anchoredPosition.magnitude.
                cur.hairs = new[] { Vector2.up, Vector2.right }.Select(d =>
                {
                    var h = Child(c, "Hair").AddComponent<RectTransform>();
                    h.gameObject.AddComponent<Image>();
                    h.anchoredPosition = d * 12;
                    return h;
                }).ToArray();
                // The sprites are told apart only by name. The HUD test expects "fat" to be
                // showing at first.
                cur.crosshairThin = new Sprite { name = "thin" };
                cur.crosshairFat = new Sprite { name = "fat" };
            });
        });
        // The console's TextMeshPro sits on the console's own object. The pickup test reads the
        // "GOT … HP" line from it.
        Build<FPS_GenericConsole>("Console", (g, c) => g.AddComponent<TextMeshPro>());
        Build<MoneyCounter>("MoneyCounter", (g, m) =>
        {
            m.moneyText = Child(g, "Money").AddComponent<Text>();
            m.extraText = Child(g, "Extra").AddComponent<Text>();
        });
        Build<GeneralHud>("GeneralHud", (g, h) =>
        {
            // The load-stage image is put on the screen's own object as its loadbar.
            h.loadStageScreen = Child(g, "LoadStage").AddComponent<LoadStageScreen>();
            h.loadStageScreen.loadbar = h.loadStageScreen.gameObject.AddComponent<Image>();
            h.deathScreen = Build<DeathScreen>("DeathScreen", (d, ds) =>
            {
                ds.animator = d.AddComponent<Animator>();
                ds.title = Child(d, "Title").AddComponent<TextMeshProUGUI>();
                ds.subTitle = Child(d, "Sub").AddComponent<TextMeshProUGUI>();
                ds.description = Child(d, "Desc").AddComponent<Text>();
                ds.moneyDescription = Child(d, "Money").AddComponent<TextMeshProUGUI>();
                ds.moneyEnd = Child(d, "End").AddComponent<TextMeshProUGUI>();
            });
        });
        Build<ScreenDamageIndicator>("DamageIndicator", (g, s) =>
        {
            // The indicator template stays inactive. Object.FindObjectsOfType skips inactive
            // objects, so the damage test counts only the indicator a hit actually shows.
            s.indicatorRef = Child(g, "Indicator", false);
            s.indicatorRef.AddComponent<DamageScreenIndicator>().rect = s.indicatorRef.AddComponent<RectTransform>();
        });
    }

    /// <summary>An armour piece prefab (an underarmour material or a part).</summary>
    public static ArmorPiece Armor(string name, int baseArmor = 0) => Engine.CreateAsset(name, g =>
    {
        // The armour gets a shaderless material as its underarmour and a fixed baseSpeed of 5. Its
        // collider, elemental and extra-part arrays are left empty rather than null.
        var a = g.AddComponent<ArmorPiece>();
        a.underarmor = new Material((Shader)null);
        // In the SLiza test, the "Suit" made with 10 here is the armour value restored once the
        // transformation ends.
        a.baseArmor = baseArmor;
        a.baseSpeed = 5;
        a.colliders = new Collider[0];
        a.elementalParts = new ElementalData[0];
        a.extraParts = new ArmorPiece[0];
    }).GetComponent<ArmorPiece>();

    /// <summary>A plain damageable actor as a level holds one (a rigidbody and a collider).</summary>
    public static Actor Target(string name, float health = 100, float armor = 0)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.AddComponent<Rigidbody>();
        g.AddComponent<BoxCollider>();
        var a = g.AddComponent<Actor>();
        a.health = health;
        a.armor = armor;
        g.SetActive(true);
        return a;
    }

    /// <summary>A bullet prefab: a rigidbody-less Bullet that walks by raycast.</summary>
    public static GameObject BulletPrefab(float damage = 5) => Engine.CreateAsset("Bullet", g =>
    {
        // The bullet has no Rigidbody, and its damage comes from fixedDamage. The default of 5 is
        // used unless a test passes another value.
        var b = g.AddComponent<Bullet>();
        b.fixedDamage = damage;
        b.renderers = new Renderer[0];
    });

    /// <summary>A weapon prefab of type T as it lies in a level: colliders, muzzle, particles and its bullet.</summary>
    public static T Weapon<T>(string name, Element ammo = Element.ammoLittle, GameObject bullet = null) where T : PickupBase
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.AddComponent<Rigidbody>();
        var col = Child(g, "Collider");
        col.AddComponent<BoxCollider>();
        var pk = g.AddComponent<T>();
        pk.colliders = new Collider[] { col.GetComponent<BoxCollider>() };
        pk.meleeColliders = new Collider[] { col.GetComponent<BoxCollider>() };
        pk.elementalParts = new ElementalData[0];
        pk.icon = new Sprite { name = name };
        if (pk is PickupRifle r)
        {
            r.ammoType = ammo;
            // A caller may pass its own bullet prefab. Otherwise each rifle gets a fresh 5-damage
            // bullet.
            r.bullet = bullet ?? BulletPrefab();
            r.firearmComponent = new FirearmComponent[0];
            r.muzzleTransform = new[] { Child(g, "Muzzle").transform };
            r.particleSys = Child(g, "Particles").AddComponent<ParticleSystem>();
            r.aniHelperOnFire = new AniHelper[0];
        }
        g.SetActive(true);
        return pk;
    }

    /// <summary>The player prefab: an ActorCC on a CharacterController, its controller, IK body, camera and SLiza system.</summary>
    public static ActorCC Player()
    {
        var p = new GameObject("Player");
        p.SetActive(false);
        // The player starts one unit up. The CharacterController is marked grounded, so a jump
        // works from the first frame.
        p.transform.position = new Vector3(0, 1, 0);
        var cc = p.AddComponent<CharacterController>();
        cc.isGrounded = true;
        cc.center = Vector3.up;
        p.AddComponent<AudioSource>();
        p.AddComponent<SoundBox>();
        var aimHandle = Child(p, "AimHandle");
        aimHandle.transform.localPosition = Vector3.up * 1.6f;
        var camGo = Child(aimHandle, "Camera");
        var weaponCam = Child(camGo, "WeaponCamera");
        weaponCam.AddComponent<Camera>();
        weaponCam.AddComponent<CameraFilterPack_TV_LED>();
        weaponCam.AddComponent<CameraFilterPack_TV_Distorted>();
        weaponCam.AddComponent<CameraFilterPack_Gradients_Ansi>();
        weaponCam.AddComponent<CameraFilterPack_Noise_TV_2>();
        weaponCam.AddComponent<PostProcessLayer>();
        var cam = camGo.AddComponent<Camera>();
        // The body is built inactive and switched on at the end of this block, after the IK
        // helper's bones and renderer are assigned and before the actor that uses it is added.
        var body = Child(p, "Body", false);
        body.AddComponent<Animator>();
        var neck = Child(body, "Neck");
        // AimIK's solver is pointed at the neck, the same bone the biped helper gets as
        // neckTransform.
        body.AddComponent<AimIK>().solver.transform = neck.transform;
        body.AddComponent<LookAtIK>();
        body.AddComponent<SoundHelperForBipeds>();
        var ik = body.AddComponent<IK_BipedHelper>();
        ik.neckTransform = neck.transform;
        ik.headTransform = Child(neck, "Head").transform;
        ik.groinTransform = Child(body, "Groin").transform;
        ik.aimTransform = Child(aimHandle, "Hand").transform;
        ik.meshRenderer = body.AddComponent<SkinnedMeshRenderer>();
        ik.ragdollParts = new Collider[0];
        body.SetActive(true);

        var actor = p.AddComponent<ActorCC>();
        actor.isMainPlayer = true;
        actor.usesAmmo = true;
        actor.moveSpeed = 5;
        actor.animator = p.AddComponent<Animator>();
        actor.ikBipedHelper = ik;
        actor.aimHandle = aimHandle.transform;
        actor.aimTarget = Child(aimHandle, "AimTarget").transform;
        // The aim target sits ten units in front of the aim handle, so aiming starts straight
        // ahead.
        actor.aimTarget.localPosition = Vector3.forward * 10;
        actor.aniPackStandard = ScriptableObject.CreateInstance<AniPacker>();
        actor.SendDamageMessage = new GameObject[0];
        actor.bootObjects = new GameObject[0];
        actor.ammoRegistry = new ActorPlayerStub.AmmoRegistry[0];
        var ctrl = p.AddComponent<Controller_Player>();
        ctrl.camera = cam;
        ctrl.cc = new CapsuleCollider[0];
        // The kick and kick-hit lists each hold one clip, so choosing a kick sound always finds
        // something.
        ctrl.kickSounds = new[] { new AudioClip() };
        ctrl.kickHitSounds = new[] { new AudioClip() };
        p.AddComponent<MainPlayer>();
        var sliza = p.AddComponent<SLizaSystem>();
        sliza.disableAtSLiza = new GameObject[0];
        sliza.slizaArmorParts = new ArmorPiece[0];
        p.SetActive(true);

        // The camera object is switched off again before GameCamera is added. That way the weapon
        // camera, actor and IK helper are set before GameCamera wakes, which also happens after
        // the rest of the player is awake.
        camGo.SetActive(false);
        var gc = camGo.AddComponent<GameCamera>();
        gc.weaponCamera = weaponCam.GetComponent<Camera>();
        gc.actor = actor;
        gc.ikBipedHelper = ik;
        gc.otherScreenFilters = new MonoBehaviour[0];
        camGo.SetActive(true);
        return actor;
    }
}

public class PlayerTests : GameTest
{
    /// <summary>
    /// Each test fills this in through Start. xUnit makes a fresh class instance per test, so it
    /// never carries over between tests.
    /// </summary>
    ActorCC player;

    /// <summary>
    /// This is called by hand at the top of each test, not by Unity. It builds the world, then the
    /// player, then steps one frame so the components' Start methods run before the test acts.
    /// </summary>
    void Start()
    {
        Rig.World();
        player = Rig.Player();
        Engine.Step();
    }

    [Fact]
    public void PlayerControllerMovesCrouchesAndPausesFromKeys()
    {
        Start();
        Vector3 start = player.transform.position;

        Input.SetKey(KeyCode.W, true);
        // Half a second at moveSpeed 5 covers at most 2.5 units, and the test asks only for more
        // than 1 unit forward along z.
        Run(0.5f);
        Input.SetKey(KeyCode.W, false);
        Assert.True(player.transform.position.z - start.z > 1f);

        Input.SetKey(KeyCode.LeftControl, true);
        Engine.Step();
        // Crouching is expected to shrink the controller to height 1 and set the animator's
        // isCrouching flag in the same frame.
        Assert.Equal(1f, player.GetComponent<CharacterController>().height);
        Assert.True(player.animator.GetBool("isCrouching"));
        Input.SetKey(KeyCode.LeftControl, false);

        float y = player.transform.position.y;
        Press(KeyCode.Space);
        Assert.True(player.transform.position.y > y);
        Press(KeyCode.Q);
        Assert.True(player.ikBipedHelper.GetKickState() > 1f);

        // Escape is expected to show the pause screen and stop time with timeScale 0.
        Press(KeyCode.Escape);
        Assert.True(MainCore.instance.screenPauseOn.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InventoryCollectsSelectsByKeyAndScrollDropsAndShowsOnTheHud()
    {
        Start();
        var hudGo = new GameObject("Hud");
        // This HUD is built inline. The thumbnail template and ammo row sit under an inactive
        // parent until HudInventory and ActorAmmoHudShow have their references.
        hudGo.AddComponent<RectTransform>().sizeDelta = new Vector2(500, 50);
        var thumb = Rig.Child(hudGo, "Thumb");
        var slot = thumb.AddComponent<UI_InventorySlot>();
        slot.selfRectTransform = thumb.AddComponent<RectTransform>();
        slot.bg = Rig.Child(thumb, "Bg").AddComponent<Image>();
        slot.icon = Rig.Child(thumb, "Icon").AddComponent<Image>();
        slot.number = Rig.Child(thumb, "Number").AddComponent<TextMeshPro>();
        slot.quantity = Rig.Child(thumb, "Quantity").AddComponent<TextMeshPro>();
        hudGo.SetActive(false);
        hudGo.AddComponent<HudInventory>().thumbRef = slot.selfRectTransform;
        var ammoRow = Rig.Child(hudGo, "AmmoRow");
        ammoRow.AddComponent<RectTransform>();
        Rig.Child(ammoRow, "Icon").AddComponent<Image>();
        Rig.Child(ammoRow, "Count").AddComponent<TextMeshProUGUI>();
        var ammoHud = hudGo.AddComponent<ActorAmmoHudShow>();
        ammoHud.ammoRef = ammoRow;
        ammoHud.iconMap = new System.Collections.Generic.List<ElementIconMap>();
        hudGo.SetActive(true);

        var pistol = Rig.Weapon<PickupRifle>("Pistol");
        var shotgun = Rig.Weapon<PickupRifle>("Shotgun", Element.ammoShells);
        player.CollectAndEquipAtOnce(pistol);
        player.CollectAndEquipAtOnce(shotgun);
        Press(KeyCode.Alpha1);
        Assert.Same(pistol, player.equippedPickup);
        Assert.False(shotgun.gameObject.activeSelf);

        // One frame of scroll down, then one frame of no scroll, moves the selection one slot,
        // from the pistol to the shotgun.
        Input.SetScroll(new Vector2(0, -1));
        Engine.Step();
        Input.SetScroll(Vector2.zero);
        Engine.Step();
        Assert.Same(shotgun, player.equippedPickup);
        // The template slot is excluded. The HUD is expected to have made ten thumbnails from it,
        // and the shotgun's is at index 1, showing its icon and a fully opaque background.
        var thumbs = hudGo.GetComponentsInChildren<UI_InventorySlot>().Where(t => t != slot).ToArray();
        Assert.Equal(10, thumbs.Length);
        Assert.Same(shotgun.icon, thumbs[1].icon.sprite);
        Assert.Equal(1f, thumbs[1].bg.color.a);
        // The shell row is expected to read "34/66" after picking up the shotgun.
        Assert.Equal("34/66", ammoHud.mSlots.Single(m => m.element == Element.ammoShells).text.text);

        // Dropping empties the hands, unparents the weapon and clears its list slot. The 34 loaded
        // shells stay with the player: using exactly 34 succeeds, and one more then fails.
        Press(KeyCode.G);
        Assert.Null(player.equippedPickup);
        Assert.Null(shotgun.transform.parent);
        Assert.Null(player.GetPickupList()[1]);
        Assert.True(player.UseAmmo(Element.ammoShells, 34));
        Assert.False(player.UseAmmo(Element.ammoShells));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StackSwappedIntoTheHandsHidesTheWeaponItReplacesAndMeleeCountsAsAttacking()
    {
        Start();
        var pistol = Rig.Weapon<PickupRifle>("Pistol");
        var grenades = new[] { Rig.Weapon<PickupBase>("Grenade"), Rig.Weapon<PickupBase>("Grenade") };
        // Both grenades share the Grenades stack category, so the second one joins the first one's
        // stack instead of taking a new slot.
        foreach (var g in grenades) g.stackCategory = PickupBase.StackCategory.Grenades;
        player.CollectAndEquipAtOnce(pistol);
        player.CollectAndEquipAtOnce(grenades[0]);
        player.EquipPickupByIndex(0);
        // The second grenade is collected with the flag set, which puts it in the hands. The test
        // expects list slot 1 to hold the pistol as its current item and the pistol's object to be
        // hidden.
        player.CollectAndEquipAtOnce(grenades[1], true);
        Assert.Same(grenades[1], player.equippedPickup);
        Assert.Same(pistol, player.GetPickupList()[1].GetCurrentItem());
        Assert.False(pistol.gameObject.activeSelf);

        var bat = Rig.Weapon<PickupBase>("Bat");
        player.CollectAndEquipAtOnce(bat);
        // Starting a melee swing with the bat in hand is expected to count as attacking.
        bat.InitMelee();
        Assert.True(player.IsActiveAttacking());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ActorsTurnedAwayFromTheWorldAxesMoveWhereTheyFace()
    {
        Start();
        var actor = Rig.Target("Walker");
        // With fixedUpdateMovement off, the actor moves in the next Update step, and that is the
        // step the test runs.
        actor.fixedUpdateMovement = false;
        actor.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Input (0, 1) means forward. With a 90° yaw, forward is world +x, so the actor must move
        // along x and stay at z 0 to three decimals.
        actor.SetActorByControl(0, 1);
        Engine.Step();
        Assert.True(actor.transform.position.x > 0);
        Assert.Equal(0f, actor.transform.position.z, 3);

        var ch = new GameObject("Char");
        ch.AddComponent<Rigidbody>();
        var baseChar = ch.AddComponent<BaseChar>();
        ch.transform.rotation = Quaternion.Euler(0, 90, 0);
        // BaseChar moves at once on this call, so its position is checked without stepping a
        // frame.
        baseChar.SetActorByControl(0, 1);
        Assert.True(ch.transform.position.x > 0);
        Assert.Equal(0f, ch.transform.position.z, 3);
    }

    [Fact]
    public void UnarmedBotAimsAndMechasWithoutHandRocketsDieWhole()
    {
        Start();
        var botGo = new GameObject("PcBot");
        botGo.SetActive(false);
        botGo.AddComponent<CharacterController>();
        var bot = botGo.AddComponent<ActorPcBot>();
        bot.spiderBotAnimator = botGo.AddComponent<Animator>();
        botGo.SetActive(true);
        Engine.Step();
        // The bot has no weapon, and aiming it must still pass without raising an exception.
        bot.AimToPosition(Vector3.forward);

        var mechaGo = new GameObject("Mecha");
        mechaGo.SetActive(false);
        mechaGo.AddComponent<CharacterController>();
        var mecha = mechaGo.AddComponent<ActorMecha>();
        mecha.animator = mechaGo.AddComponent<Animator>();
        // Both rocket arrays are empty, and the mecha must still die whole.
        mecha.mainRockets = new PickupRifle[0];
        mecha.handRockets = new PickupRifle[0];
        mecha.spawnWhenKilled = new[] { Rig.Prefab("Scrap") };
        mecha.explosionRef = Rig.Prefab("Boom");
        mecha.driverBody = Rig.Child(mechaGo, "Driver", false);
        mecha.driverBody.AddComponent<IK_BipedHelper>().ragdollParts = new Collider[0];
        mechaGo.SetActive(true);
        Engine.Step();
        // After Die and one frame, the spawned scrap and the explosion clone must exist. The
        // mecha's object must be destroyed, and Unity's overloaded == reports a destroyed object
        // as null.
        mecha.Die();
        Engine.Step();
        Assert.NotNull(GameObject.Find("Scrap"));
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.True(mechaGo == null);

        var bossGo = new GameObject("MechaBoss");
        bossGo.SetActive(false);
        bossGo.AddComponent<CharacterController>();
        var boss = bossGo.AddComponent<ActorMechaBoss>();
        boss.mainRockets = new PickupRifle[0];
        boss.handRockets = new PickupRifle[0];
        boss.spawnWhenKilled = new[] { Rig.Prefab("BossScrap") };
        boss.explosionRef = Rig.Prefab("BossBoom");
        boss.driverBody = Rig.Child(bossGo, "Driver", false);
        boss.driverBody.AddComponent<IK_BipedHelper>().ragdollParts = new Collider[0];
        bossGo.SetActive(true);
        // The boss is killed without a frame step first, and it must still spawn its scrap and
        // explosion.
        boss.Die();
        Assert.NotNull(GameObject.Find("BossScrap"));
        Assert.NotNull(GameObject.Find("BossBoom(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A pickup lying in the level (a box holding its trigger), touched by the player.</summary>
    GameObject TouchPickup(string name, Element type, int quantity)
    {
        var box = new GameObject(name);
        // The pickup is a child of the box. The box is returned so the caller can check that
        // picking up destroys it.
        var pickupGo = Rig.Child(box, "Pickup");
        pickupGo.AddComponent<BoxCollider>();
        var pickup = pickupGo.AddComponent<Pickup>();
        pickup.type = type;
        pickup.quantity = quantity;
        // One frame passes before the touch, so the pickup's Start has run. A second frame passes
        // after it, so the pickup's effects and destruction take effect.
        Engine.Step();
        // The trigger message is sent by hand with the player's CharacterController as the
        // touching collider.
        pickupGo.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Engine.Step();
        return box;
    }

    [Fact]
    public void PlayerDamageDependsOnDifficultyAndPickupsHealAndArm()
    {
        Start();
        // At difficulty 2, with armour cleared, the 10-point hit below is expected to cost 12
        // health, leaving 88.
        CurrentSaveData.AddInt("Difficulty", 2);
        player.SetBaseArmor(0);
        player.ApplyFixedDamage(10, player.transform.position + Vector3.forward, null);
        Assert.Equal(88f, player.health);
        // Exactly one screen indicator becomes visible for the hit.
        Assert.Single(Object.FindObjectsOfType<DamageScreenIndicator>());

        var box = TouchPickup("Medkit", Element.health, 20);
        // The medkit is expected to bring health to 100 and destroy its box. The console line is
        // checked exactly as written.
        Assert.Equal(100f, player.health);
        Assert.True(box == null);
        Assert.Equal("GOT 15 HP", FPS_GenericConsole.instance.GetComponent<TextMeshPro>().text);

        // Picked-up armour counts from the next hit on: 25 armour (the cap) takes a 36 hit down to 19.
        TouchPickup("Vest", Element.armor, 40);
        // 30 − 11 = 19 health lost, so 100 − 19 leaves the 81 checked next.
        player.ApplyFixedDamage(30, player.transform.position + Vector3.forward, null);
        Assert.Equal(81f, player.health);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BossEndingKeepsThePlayerUnharmedUntilThePortalIsBreached()
    {
        Start();
        var ending = Make<EndBattleScript_A>();
        ending.afterBossAnimation = ending.gameObject.AddComponent<Animator>();
        ending.afterBossAnimation.enabled = false;
        // One frame after the ending script starts, its after-boss animator is expected to be
        // enabled.
        Engine.Step();
        Assert.True(ending.afterBossAnimation.enabled);

        // Until FlagPortalBreached is called, a 20-point hit leaves health at 100. After it, the
        // same hit takes health down to 80.
        player.ApplyFixedDamage(20, player.transform.position + Vector3.forward, null);
        Assert.Equal(100f, player.health);
        ending.FlagPortalBreached();
        player.ApplyFixedDamage(20, player.transform.position + Vector3.forward, null);
        Assert.Equal(80f, player.health);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ToiletHealsAfterTheSitAndLeavesThePlayerFacingTheSameWay()
    {
        Start();
        player.health = 50;
        var toilet = new GameObject("Toilet").AddComponent<UseToilet>();
        toilet.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Using the toilet is expected to turn off player control at once.
        toilet.SendMessage("PressIt");
        Assert.False(player.GetComponent<Controller_Player>().enabled);
        // Just over three seconds of sitting is expected to heal from 50 to 70.
        Run(3.1f);
        Assert.Equal(70f, player.health);

        // The animation event that ends the sit is fired by hand. After one frame, control is back
        // and the player faces the toilet's 90° yaw.
        player.ikBipedHelper.TriggerEvent1();
        Engine.Step();
        Assert.True(player.GetComponent<Controller_Player>().enabled);
        Assert.Equal(90f, player.transform.eulerAngles.y, 1);
        // A second sit request is refused right after leaving.
        Assert.False(player.ToiletSit(toilet.transform));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeathInTheCityShowsTheDeathScreenKeepsTheProfitAndSaves()
    {
        Start();
        // The save must land in this file under saveDir, and the test checks that it exists
        // afterwards.
        CurrentSaveData.currentData.filename = "Savegame0.fdpsav";
        var city = new GameObject("City");
        city.SetActive(false);
        // The city stage is left inactive. Only its instance, start camera and player transform
        // are set for the death path to use.
        StageMotherSystem.instance = city.AddComponent<StageMotherSystem>();
        StageMotherSystem.instance.startCamera = Rig.Child(city, "StartCamera").AddComponent<Camera>();
        StageMotherSystem.instance.playerTransform = player.transform;
        MainPlayer.instance.totalMoney = 100;
        MainPlayer.instance.depositedMoney = 50;
        var killer = Rig.Target("Rat 1");

        // A 500-point hit from the actor named "Rat 1" kills the player. A tenth of a second
        // later, the death screen, profit, money, control and save are all checked.
        player.ApplyDamage(500, player.transform.position, killer);
        Run(0.1f);

        // With 100 carried and 50 deposited, the stored profit is expected to be 60, and the
        // carried money drops to 0.
        Assert.Equal(60, CurrentSaveData.GetInt("STORED_PROFIT"));
        Assert.Equal("KILLED", GeneralHud.instance.deathScreen.title.text);
        // The killer's name "Rat 1" is expected to show as "BY RAT".
        Assert.Equal("BY RAT", GeneralHud.instance.deathScreen.subTitle.text);
        Assert.Equal(0f, MainPlayer.instance.totalMoney);
        Assert.False(player.GetComponent<Controller_Player>().enabled);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(saveDir, "Savegame0.fdpsav")));
        Assert.Equal("GAME SAVED", PlayerHUD.instance.savingGameMessage.GetComponentInChildren<TextMeshPro>().text);
    }

    [Fact]
    public void DroppedMoneyIsCollectedCountedAndDepositedAtTheMailbox()
    {
        Start();
        StageMotherSystem.CityMode = true;
        var mail = new GameObject("MailBox");
        mail.AddComponent<Animator>();
        mail.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        var box = mail.AddComponent<MailBox>();
        box.moveUV = mail.AddComponent<MoveUV>();
        var slot = Rig.Child(mail, "Slot");
        slot.AddComponent<Interact_DepositMoney>().mailbox = box;

        // The expected count of five bills equals 100 + 20 + 1 + 1 + 1 taken from the three values
        // registered in Rig.World.
        FiDaPuti.DropMoney(123, Vector3.zero);
        Assert.Equal(5, Object.FindObjectsOfType<MoneyBill>().Length);
        // Five seconds are given for every bill to be collected, so the full 123 reaches the
        // counter.
        Run(5f);
        Assert.Equal(123f, MainPlayer.instance.totalMoney);
        Assert.Equal("123", MoneyCounter.instance.moneyText.text);

        // Depositing at the mailbox moves the carried 123 into depositedMoney and shows the
        // deposit text. It also makes the mailbox unavailable, hides the slot and triggers the
        // mailbox's SetPlay animation.
        slot.SendMessage("PressIt");
        Assert.Equal(123f, MainPlayer.instance.depositedMoney);
        Assert.Equal(0f, MainPlayer.instance.totalMoney);
        Assert.Equal("Deposit made: $123", MoneyCounter.instance.extraText.text);
        Assert.False(box.IsAvailable());
        Assert.False(slot.activeSelf);
        Assert.True(mail.GetComponent<Animator>().IsTriggerSet("SetPlay"));

        // A debt carried to the bank is paid once.
        MainPlayer.instance.totalMoney = -23;
        // 123 deposited plus a debt of −23 gives 100. The second call must change nothing.
        MainPlayer.DepositMoneyNow();
        MainPlayer.DepositMoneyNow();
        Assert.Equal(100f, MainPlayer.instance.depositedMoney);
        Assert.Equal(0f, MainPlayer.instance.totalMoney);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HudShowsCrosshairInteractTextSavingMessageAndDamageNumbers()
    {
        Start();
        // The HUD cursor is handed to the player by hand before any weapon is held. With none
        // held, the hairs show the "fat" sprite at 0.6 alpha.
        player.screenHudCursor = PlayerHUD.instance.screenCursor;
        var hair = PlayerHUD.instance.screenCursor.hairs[0];
        Assert.Equal("fat", hair.GetComponent<Image>().sprite.name);
        Assert.Equal(0.6f, hair.GetComponent<Image>().color.a, 3);

        player.CollectAndEquipAtOnce(Rig.Weapon<PickupRifle>("Pistol"));
        Run(2f);
        // The expected spread is 2.5 × 5 × 1.75 ≈ 21.9 units from the centre, compared to zero
        // decimals after two seconds with the pistol.
        Assert.Equal(2.5f * 5 * 1.75f, hair.anchoredPosition.magnitude, 0);

        PlayerHUD.ShowLocationName("Alley", 1);
        Run(1f);
        Assert.Equal("Alley", PlayerHUD.instance.hudLocation.textLocationName.text);
        Assert.Equal(1f, PlayerHUD.instance.hudLocation.canvasgroupo.alpha, 1);

        PlayerHUD.instance.ShowInteractText("e: open");
        Engine.Step();
        // Interact text is shown in upper case. After a further 0.05 s without another call, it
        // clears to empty.
        Assert.Equal("E: OPEN", PlayerHUD.instance.textInteract.text);
        Run(0.05f);
        Assert.Equal("", PlayerHUD.instance.textInteract.text);

        PlayerHUD.ShowSavingGameMessage();
        Assert.True(PlayerHUD.instance.savingGameMessage.activeSelf);
        // The saving message must still hide after about six seconds while timeScale is 0. Time is
        // set back to 1 afterwards so the damage number below runs normally.
        Time.timeScale = 0;
        Run(6.1f);
        Assert.False(PlayerHUD.instance.savingGameMessage.activeSelf);
        Time.timeScale = 1;

        MainCore.DisplayDamageNumber(12, Vector3.up);
        // The damage number shows the value as text and is gone after 1.1 s.
        Assert.Equal("12", Object.FindObjectOfType<DamageNumber>().text.text);
        Run(1.1f);
        Assert.Null(Object.FindObjectOfType<DamageNumber>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ScreenBlinkFadesTheSameWhateverTheTimeSinceStart()
    {
        Start();
        var blinker = new GameObject("Blinker");
        blinker.SetActive(false);
        var image = blinker.AddComponent<Image>();
        blinker.AddComponent<ScreenBlinker>().blinkImage = image;
        blinker.SetActive(true);

        ScreenBlinker.Blink(1);
        Engine.Step();
        float early = image.color.a;
        // A hundred seconds pass between the two blinks. The alpha one frame after each blink must
        // match to four decimals, and the image stays enabled.
        Run(100f);
        ScreenBlinker.Blink(1);
        Engine.Step();
        Assert.Equal(early, image.color.a, 4);
        Assert.True(image.enabled);
    }

    [Fact]
    public void SLizaTransformsOnItsKeyAndEndsWhenTheChargeRunsOut()
    {
        Start();
        StageMotherSystem.CityMode = true;
        // The 10 armour of this suit is what armorPoints must return to once SLiza ends.
        player.currentArmor = Rig.Armor("Suit", 10);
        var pistol = Rig.Weapon<PickupRifle>("Pistol");
        player.CollectAndEquipAtOnce(pistol);
        var sliza = player.GetComponent<SLizaSystem>();
        // The special weapon's object starts inactive. During SLiza it is expected to be the
        // equipped pickup named "Claws".
        sliza.specialWeapon = Rig.Weapon<PK_Melee2Hands>("Claws").gameObject;
        sliza.specialWeapon.SetActive(false);
        sliza.underarmor = Rig.Armor("SLiza Suit");
        var cutscene = Rig.Child(new GameObject("Cutscenes"), "Transform", false);
        var transform = cutscene.AddComponent<CutsceneTransform>();
        transform.timeline = cutscene.AddComponent<PlayableDirector>();
        new GameObject("CutsceneSystem").AddComponent<CutsceneSystem>().cutsceneTransform = transform;
        // The SLiza trigger is switched on and one kill's worth of charge is added, so H can
        // transform at once.
        MainPlayer.EnableSLizaTrigger(true);
        player.AddKillBonusForSlizaCharge(1);
        var controller = player.GetComponent<Controller_Player>();
        float kick = controller.kickDamage;

        // Transforming is expected to stop control and time, play the cutscene object, hide the
        // HUD, add one pickup slot (11) and triple the kick damage.
        Press(KeyCode.H);
        Assert.False(controller.enabled);
        Assert.True(cutscene.activeSelf);
        Assert.False(PlayerHUD.instance.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(11, player.GetPickupList().Length);
        Assert.Equal("Claws", player.equippedPickup.name);
        Assert.Equal(3 * kick, controller.kickDamage);

        // Finishing the cutscene animation by hand and stepping a frame must give back control,
        // the HUD and normal time, with SLiza mode on.
        transform.AnimationFinished();
        Engine.Step();
        Assert.True(controller.enabled);
        Assert.True(MainPlayer.IsSLiza());
        Assert.True(PlayerHUD.instance.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // In SLiza mode, a 30-point hit is expected to cost only 4 health.
        player.ApplyFixedDamage(30, player.transform.position + Vector3.forward, null);
        Assert.Equal(96f, player.health);

        // After 41 seconds the charge is expected to be gone. The slot count is back to 10, the
        // pistol is back in hand, and the kick damage and armour are as before.
        Run(41f);
        Assert.False(player.OnSLizaMode());
        Assert.Equal(10, player.GetPickupList().Length);
        Assert.Same(pistol, player.equippedPickup);
        Assert.Equal(kick, controller.kickDamage);
        Assert.Equal(10, player.armorPoints);
        Assert.Empty(Engine.Exceptions);
    }
}
