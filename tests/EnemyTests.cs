// Jobs 22-23: enemy AI, enemy actors and drops, bosses.
// Physics queries find nothing on the stand-in, so an enemy gets its target through GetTarget, the
// call its sight check and the bat release make.
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// The constructor seeds the random generator with 7, so every roll in these tests (drop
    /// counts, boss patterns) follows the same sequence on each run. It also places a LayerData and
    /// a SoundSpaceSim in the scene before any test body runs.
    /// </summary>
    public EnemyTests()
    {
        Random.InitState(7);
        Make<LayerData>();
        Make<SoundSpaceSim>();
    }

    /// <summary>The core objects a level holds: MainCore and the pool that shows damage numbers.</summary>
    static void Core()
    {
        Scenes.BuildMainMenu();
        Make<GeneralPool>();
        Engine.RegisterResource("DamageNumber", Engine.CreateAsset("DamageNumber", g => g.AddComponent<DamageNumber>().text = g.AddComponent<TextMesh>()));
    }

    /// <summary>
    /// Builds the object deactivated and adds the component while it is off. Unity holds back Awake
    /// and OnEnable until activation, so callers can fill fields first and then call
    /// SetActive(true) once everything is wired.
    /// </summary>
    static T Inactive<T>(string name, out GameObject go) where T : Component
    {
        go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The target gets a Controller beside its Actor. It is moved to pos before it comes active, so
    /// it is already in place when its start-up runs.
    /// </summary>
    static Actor Target(Vector3 pos)
    {
        var target = Inactive<Actor>("Player", out var go);
        go.AddComponent<Controller>();
        go.transform.position = pos;
        go.SetActive(true);
        return target;
    }

    /// <summary>
    /// Every array field the rifle reads is given an array: empty where the test needs nothing, and
    /// exactly one muzzle parented under the rifle. The bullet asset takes bulletName, so spawned
    /// bullets can be told apart by name. The mecha boss test relies on this to pick out HandRocket
    /// shots from main-rocket shots.
    /// </summary>
    static PickupRifle Rifle(Transform holder, string bulletName = "Bullet")
    {
        var bullet = Engine.CreateAsset(bulletName, g => g.AddComponent<Bullet>());
        var rifle = Inactive<PickupRifle>("Rifle", out var go);
        // Passing false keeps the rifle's local position at zero, so it sits exactly on its
        // holder.
        go.transform.SetParent(holder, false);
        rifle.bullet = bullet;
        rifle.colliders = new Collider[0];
        rifle.meleeColliders = new Collider[0];
        rifle.firearmComponent = new FirearmComponent[0];
        rifle.aniHelperOnFire = new AniHelper[0];
        rifle.muzzleTransform = new[] { new GameObject("Muzzle").transform };
        rifle.muzzleTransform[0].SetParent(go.transform, false);
        rifle.particleSys = new GameObject("Flash").AddComponent<ParticleSystem>();
        go.SetActive(true);
        return rifle;
    }

    /// <summary>A rifle-armed pc bot driven by the controller T.</summary>
    static T PcBot<T>() where T : Controller_BaseEnemy
    {
        var bot = Inactive<ActorPcBot>("PcBot", out var go);
        // The controller is marked grounded up front, so the bot starts on the ground.
        go.AddComponent<CharacterController>().isGrounded = true;
        bot.spiderBotAnimator = go.AddComponent<Animator>();
        bot.legs = new GameObject[0];
        bot.moveSpeed = 3f;
        var enemy = go.AddComponent<T>();
        // The rifle is equipped before activation, so the bot's start-up already sees a weapon.
        bot.equippedPickup = Rifle(go.transform);
        go.SetActive(true);
        // One frame runs the bot's start-up before the caller calls GetTarget on the returned
        // controller.
        Engine.Step();
        return enemy;
    }

    static Controller_Mecha Mecha()
    {
        var mecha = Inactive<ActorMecha>("Mecha", out var go);
        go.AddComponent<CharacterController>().isGrounded = true;
        mecha.animator = go.AddComponent<Animator>();
        mecha.mainRockets = new PickupRifle[0];
        // The mecha has no main rockets and one hand rocket. Any bullet it owns must therefore
        // come from the hand rifle.
        mecha.handRockets = new[] { Rifle(go.transform) };
        mecha.spawnWhenKilled = new GameObject[0];
        mecha.moveSpeed = 3f;
        var controller = go.AddComponent<Controller_Mecha>();
        // The controller shares the actor's animator, so the test can read IsStanding from
        // mecha.animator.
        controller.animator = mecha.animator;
        go.SetActive(true);
        Engine.Step();
        return controller;
    }

    static ActorMechaBoss MechaBoss(out MechaBossController controller)
    {
        var boss = Inactive<ActorMechaBoss>("MechaBoss", out var go);
        go.AddComponent<CharacterController>().isGrounded = true;
        boss.animator = go.AddComponent<Animator>();
        // Main rockets fire assets named Bullet and hand rockets fire HandRocket. The two
        // far-target boss tests tell the weapons apart by these names.
        boss.mainRockets = new[] { Rifle(go.transform) };
        boss.handRockets = new[] { Rifle(go.transform, "HandRocket") };
        boss.spawnWhenKilled = new GameObject[0];
        boss.shield = new GameObject("Shield").AddComponent<MeshColorHelper>();
        // The shield gets one MeshRenderer to blink.
        boss.shield.meshToBlink = new Renderer[] { boss.shield.gameObject.AddComponent<MeshRenderer>() };
        controller = go.AddComponent<MechaBossController>();
        controller.animator = boss.animator;
        // The boundsWid field is set wide here. The rocket-stopping test narrows it to 20 by 20.
        controller.boundsWid = new Vector3(200, 10, 200);
        go.SetActive(true);
        Engine.Step();
        return boss;
    }

    [Fact]
    public void EnemyGivenATargetTurnsHostileAndFiresItsRifle()
    {
        var target = Target(new Vector3(0, 0, 10));
        var enemy = PcBot<Controller_BaseEnemy>();
        var bot = (ActorPcBot)enemy.actor;

        // Right after GetTarget, the controller must report hostile and an attack range of 20.
        enemy.GetTarget(target);
        Assert.True(enemy.IsOnHostileState());
        Assert.Equal(20f, enemy.attackRange);

        // Eight seconds of game time give the bot room to fire. Every bullet found must name the
        // bot as owner, and the rifle's flash must still be playing.
        Run(8f);
        var bullets = Object.FindObjectsOfType<Bullet>();
        Assert.NotEmpty(bullets);
        Assert.All(bullets, b => Assert.Same(bot, b.GetOwner()));
        Assert.True(bot.equippedPickup.GetComponent<PickupRifle>().particleSys.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BatBossSummonsTwelveBatsAndReleasesThemWhenKilled()
    {
        // Core gives the level its MainCore and damage-number pool before the boss is hit.
        Core();
        var target = Target(new Vector3(0, 0, 10));
        // Each summoned bat is an instance of this asset: a Rigidbody, a capsule collider, an
        // ActorBat and a Controller_BaseEnemy.
        var batRef = Engine.CreateAsset("Bat", g =>
        {
            g.AddComponent<Rigidbody>();
            g.AddComponent<CapsuleCollider>();
            g.AddComponent<ActorBat>();
            g.AddComponent<Controller_BaseEnemy>();
        });
        var boss = Inactive<ActorHandy>("BatBoss", out var go);
        go.AddComponent<CharacterController>().isGrounded = true;
        boss.moveSpeed = 3f;
        var scythe = Inactive<PickupBase>("Scythe", out var sg);
        scythe.colliders = new Collider[0];
        sg.transform.SetParent(go.transform, false);
        sg.SetActive(true);
        boss.equippedPickup = scythe;
        var controller = go.AddComponent<BatBossController>();
        controller.batRef = batRef;
        // The trigger links the boss to a teleporter and to the save key BOSS_BAT. The teleporter
        // must stay inactive while the boss lives.
        var trigger = Inactive<BossTrigger>("BossTrigger", out var tg);
        trigger.boss = boss;
        trigger.teleporter = new GameObject("Teleporter");
        trigger.playerDataKeyToUnlock = "BOSS_BAT";
        go.SetActive(true);
        tg.SetActive(true);

        controller.GetTarget(target);
        Run(6f);
        var bats = Object.FindObjectsOfType<ActorBat>();
        Assert.Equal(12, bats.Length);
        // While the boss lives, all twelve bats sit with their controllers disabled.
        Assert.All(bats, b => Assert.False(b.GetComponent<Controller_BaseEnemy>().enabled));
        Assert.False(trigger.teleporter.activeSelf);

        // The target is passed as the attacker of the 1000-point kill. Half a second later, each
        // bat must be hostile and aimed at that same target.
        boss.ApplyDamage(1000f, boss.transform.position, target);
        Run(0.5f);
        Assert.All(bats, b => Assert.True(b.GetComponent<Controller_BaseEnemy>().IsOnHostileState()));
        Assert.All(bats, b => Assert.Same(target, b.GetComponent<Controller_BaseEnemy>().target));
        Assert.True(trigger.teleporter.activeSelf);
        Assert.Equal("ok", CurrentSaveData.GetString("BOSS_BAT", ""));
        // The kill counter's key ends with the boss object's name, BatBoss. One kill gives the
        // value 1.
        Assert.Equal(1, CurrentSaveData.GetInt("KILLED_BatBoss"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MechaFarFromItsTargetFiresItsHandRockets()
    {
        // At 30 units away, the mecha must stand up and have fired at least one hand-rocket bullet
        // within 1.5 seconds.
        var target = Target(new Vector3(0, 0, 30));
        var controller = Mecha();
        var mecha = (ActorMecha)controller.actor;

        controller.GetTarget(target);
        Run(1.5f);
        Assert.True(mecha.animator.GetBool("IsStanding"));
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.GetOwner() == mecha);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MechaBossFarFromItsTargetKeepsTheAttackPatternItRolled()
    {
        var target = Target(new Vector3(0, 0, 60));
        MechaBoss(out var controller);

        // The target stays out of range, so the controller's far-target check runs every frame;
        // the rocket pattern, once rolled, must still fire the hand rockets.
        controller.GetTarget(target);
        bool handRocketFired = false;
        // The loop ends early on the first frame a bullet named HandRocket exists. 1800 frames is
        // only the cap.
        for (int frame = 0; frame < 1800 && !handRocketFired; frame++)
        {
            Engine.Step();
            handRocketFired = Object.FindObjectsOfType<Bullet>().Any(b => b.name.StartsWith("HandRocket"));
        }
        Assert.True(handRocketFired);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MechaBossStopsItsRocketsWhenTheTargetLeavesItsAimOrThePatternChanges()
    {
        Random.InitState(1); // rolls the artillery pattern first
        var target = Target(new Vector3(0, 0, 60));
        var boss = MechaBoss(out var controller);
        boss.moveSpeed = 1f;
        // Narrower bounds and a slower boss keep its position near where the pattern was rolled
        // while the target is moved around it.
        controller.boundsWid = new Vector3(20, 10, 20);
        var main = boss.mainRockets[0];
        controller.GetTarget(target);
        // The loop waits up to 600 frames for the main rocket's first trigger to come on under the
        // artillery pattern.
        for (int frame = 0; frame < 600 && !main.trigger1IsOn; frame++)
            Engine.Step();
        Assert.True(main.trigger1IsOn);

        var bossPos = boss.transform.position;
        // The target is put 60 units straight behind the boss at ground height. A single frame
        // later, the main trigger must already be off.
        target.transform.position = new Vector3(bossPos.x, 0, bossPos.z) - boss.transform.forward * 60;
        Engine.Step();
        Assert.False(main.trigger1IsOn);

        // The next pattern, whichever it is, sets one of these triggers on the frame it is rolled.
        target.transform.position = new Vector3(bossPos.x, 0, bossPos.z) + boss.transform.forward * 60;
        // Clearing the trigger means the rolled check below only sees a pattern rolled after this
        // point.
        boss.animator.ResetTrigger("mechaArtillery");
        bool refired = false;
        System.Func<bool> rolled = () => boss.animator.IsTriggerSet("mechaArtillery") || boss.animator.IsTriggerSet("mechaRockets");
        for (int frame = 0; frame < 600 && !rolled(); frame++)
        {
            Engine.Step();
            // The flag records whether the main rocket came back on during any frame before the
            // next roll, since the trigger only holds at that moment.
            refired |= main.trigger1IsOn;
        }
        Assert.True(refired);
        Assert.True(rolled());
        // On the frame the new pattern is rolled, the main trigger must be off again.
        Assert.False(main.trigger1IsOn);
    }

    [Fact]
    public void JellyfishWhoseTargetIsOutOfReachCalmsDown()
    {
        // At 50 units, the target is meant to be out of the jellyfish's reach.
        var target = Target(new Vector3(0, 0, 50));
        Inactive<Actor>("Jellyfish", out var go);
        var controller = go.AddComponent<Controller_Jellyfish>();
        controller.eyesAnimator = go.AddComponent<Animator>();
        controller._renderer = go.AddComponent<MeshRenderer>();
        go.SetActive(true);
        Engine.Step();

        controller.GetTarget(target);
        // GetTarget sets isSpotted at once. After one frame, the out-of-reach check must have
        // dropped hostility and cleared isSpotted.
        Assert.True(controller.eyesAnimator.GetBool("isSpotted"));
        Engine.Step();
        Assert.False(controller.IsOnHostileState());
        Assert.False(controller.eyesAnimator.GetBool("isSpotted"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DropItemOnDeathDropsUpToNumDrops()
    {
        Core();
        var ammo = Engine.CreateAsset("Ammo");
        var counts = new System.Collections.Generic.List<int>();
        // Eight separate rats die one after another. All eight share the seeded random sequence,
        // so the spread of counts is the same on every run.
        for (int i = 0; i < 8; i++)
        {
            var actor = Inactive<Actor>("Rat", out var go);
            var drop = go.AddComponent<DropItemOnDeath>();
            drop.numDrops = 2;
            drop.dropPool = new[] { ammo };
            go.SetActive(true);
            Engine.Step();
            // Unity names instantiated copies with a "(Clone)" suffix, so this counts ammo already
            // in the scene before this rat dies.
            int before = GameObject.FindObjectsOfType<Transform>().Count(t => t.name == "Ammo(Clone)");
            actor.ApplyDamage(1000f, Vector3.zero, null);
            // The difference is the number dropped by this rat's death alone. For example, 3
            // clones before and 5 after records 2.
            counts.Add(GameObject.FindObjectsOfType<Transform>().Count(t => t.name == "Ammo(Clone)") - before);
        }
        Assert.All(counts, c => Assert.InRange(c, 1, 2));
        // Each death must drop one or two items, and at least one death must drop the full
        // numDrops of 2.
        Assert.Contains(2, counts);
    }
}
