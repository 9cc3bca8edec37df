// Jobs 15-17: firearms, melee and throwables, projectiles and damage, through the player's triggers and the engine's hit messages.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises firearms, melee weapons, throwables and bullet damage on a rigged world and player.
/// Most tests call Start first, equip a weapon through Hold, and fire it either by holding mouse
/// keys in the engine's Input or by calling the weapon's fire commands directly. Time then passes
/// through Engine.Step or Run. Damage tests skip the firing path: Shot places a bullet with an
/// owner, and a collision message is sent to it by hand. The checks read bullets, ammo, animator
/// triggers and actor health back from the scene.
/// </summary>
public class WeaponTests : GameTest
{
    /// <summary>
    /// Set by Start. xUnit makes a new instance for each test, so this is the current test's
    /// player.
    /// </summary>
    ActorCC player;

    /// <summary>
    /// A plain method rather than a constructor, called at the top of each test that needs the
    /// world. The final Step lets the world and the player wake before any weapon is made.
    /// </summary>
    void Start()
    {
        Rig.World();
        player = Rig.Player();
        Engine.Step();
    }

    void Hold(PickupBase weapon)
    {
        // Equips the weapon at once, then lets 0.4 seconds pass before the test presses anything.
        player.CollectAndEquipAtOnce(weapon);
        Run(0.4f);
    }

    static Bullet Shot(GameObject prefab, Actor owner, Vector3 at)
    {
        // The owner is set right after Instantiate and before any step, so the bullet's first
        // update already has it.
        var b = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<Bullet>();
        b.SetOwner(owner);
        return b;
    }

    [Fact]
    public void FiringARifleUsesAmmoAndSpawnsABulletOwnedByThePlayer()
    {
        Start();
        var pistol = Rig.Weapon<PickupRifle>("Pistol");
        Hold(pistol);
        // Ammo before firing; a single shot must take exactly one.
        int ammo = player.HasAmmo(Element.ammoLittle);

        // Holding Mouse0 for a single step fires once.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);

        var bullet = Object.FindObjectsOfType<Bullet>().Single();
        Assert.Same(player, bullet.owner);
        Assert.Equal(5f, bullet.fixedDamage);
        Assert.Equal(ammo - 1, player.HasAmmo(Element.ammoLittle));
        Vector3 at = bullet.transform.position;
        // One more step must move the bullet by speed times deltaTime, to three decimals, and by
        // more than one unit.
        Engine.Step();
        Assert.True(Vector3.Distance(at, bullet.transform.position) > 1f);
        Assert.Equal(bullet.speed * Time.deltaTime, Vector3.Distance(at, bullet.transform.position), 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirearmsSpendOneAmmoPerTheirBulletsAndSpreadPelletsAroundTheAim()
    {
        Start();
        var rifle = Rig.Weapon<PickupRifle>("Rifle");
        // Two bullets per ammo, automatic at one shot per 0.05 seconds, and no bonus ammo. One
        // second of holding spans twenty cadence periods, yet one ammo is expected to yield
        // exactly two bullets.
        rifle.bulletsPerAmmo = 2;
        rifle.isAutomatic = true;
        rifle.weaponCadence = 0.05f;
        rifle.bonusAmmo = 0;
        // A second firing mode on a child, set up like the main one; the loop fires it with
        // Mouse1.
        var fc = Rig.Child(rifle.gameObject, "AltFire").AddComponent<FirearmComponent>();
        fc.bullet = Rig.BulletPrefab();
        fc.muzzleTransform = rifle.muzzleTransform;
        fc.aniHelperOnFire = new AniHelper[0];
        fc.ammoType = Element.ammoLittle;
        fc.bulletsPerAmmo = 2;
        fc.isAutomatic = true;
        fc.weaponCadence = 0.05f;
        rifle.firearmComponent = new[] { fc };
        Hold(rifle);
        // The category is set only after Hold, with the rifle already in hand.
        rifle.pickupCategory = PickupBase.PickupCategory.Rifle;

        foreach (var key in new[] { KeyCode.Mouse0, KeyCode.Mouse1 })
        {
            // Each round starts from a single ammo of the small type.
            player.ResetAmmo();
            player.GetAmmo(Element.ammoLittle, 1);
            Input.SetKey(key, true);
            Run(1f);
            Input.SetKey(key, false);
            Engine.Step();
            Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
            // The next round's count of two needs this round's bullets gone, so 3.5 seconds pass
            // first.
            Run(3.5f);
        }

        // A fixed seed makes the pellet spread repeatable.
        Random.InitState(1);
        rifle.bulletsPerAmmo = 1;
        rifle.numPellets = 12;
        player.GetAmmo(Element.ammoLittle, 10);
        Press(KeyCode.Mouse0);
        var pellets = Object.FindObjectsOfType<Bullet>();
        Vector3 aim = GameCamera.GetTargetPos() - rifle.muzzleTransform[0].position;
        // The allowed half-angle in degrees is the precision deficit plus 35 scaled by how far
        // aiming is from full. For example, a deficit of 2 and an aimRatio of 0.5 give 2 + 0.5 ×
        // 35 = 19.5, and each pellet may stray another 0.5.
        float cone = rifle.precisionDefcit + (1 - rifle.aimRatio) * 35f;
        Assert.Equal(12, pellets.Length);
        Assert.All(pellets, p => Assert.True(Vector3.Angle(p.transform.forward, aim) <= cone + 0.5f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WeaponsWithoutAnOwnerFireBulletsThatHurt()
    {
        Start();
        // Neither the jellyfish weapon nor the pistol is held, so both bullets are fired with no
        // owner.
        var plasma = Make<JellyfishPlasmaWeapon>();
        plasma.bullet = Rig.BulletPrefab();
        plasma.FireNOW(Vector3.forward * 10);
        Rig.Weapon<PickupRifle>("Pistol").FireNow();
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Count(b => b.gameObject.activeSelf));

        var fork = Rig.Weapon<PickupPitchfork>("Pitchfork");
        // With usesBulletDamage off, the fork must still give its bullet a positive fixedDamage.
        fork.usesBulletDamage = false;
        fork.audioSource = fork.gameObject.AddComponent<AudioSource>();
        Engine.Step();
        // Slot 0 with pressed set to true starts the fork attack, and the step after it is
        // expected to spawn the third bullet.
        fork.GetCommandFire(0, true);
        Engine.Step();
        var bullets = Object.FindObjectsOfType<Bullet>();
        Assert.Equal(3, bullets.Length);
        Assert.All(bullets, b => Assert.True(b.fixedDamage > 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShellBeltWithoutAColourHelperHidesItsSlotMarkers()
    {
        // No colour helper is attached, and Start is not called; both slot markers must be hidden
        // as soon as the object wakes.
        var g = new GameObject("AutoShotgun");
        g.SetActive(false);
        var belt = g.AddComponent<AutoShotgunAniHelper>();
        belt.shellsOnBelt = new[] { Rig.Child(g, "Slot0").transform, Rig.Child(g, "Slot1").transform };
        g.SetActive(true);

        Assert.All(belt.shellsOnBelt, s => Assert.False(s.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MagazineTurnsOnePageBackPerPress()
    {
        Start();
        var magazine = Rig.Weapon<PK_Magazine>("Magazine");
        magazine.animatorPages = Enumerable.Range(0, 3).Select(i => Rig.Child(magazine.gameObject, "Page" + i).AddComponent<Animator>()).ToArray();
        Hold(magazine);
        // Three presses, 0.6 seconds apart, turn the three pages forward.
        for (int i = 0; i < 3; i++)
        {
            Press(KeyCode.Mouse0);
            Run(0.6f);
        }
        // The player's controller is switched off, so the direct command below is the only input.
        player.GetComponent<Controller_Player>().enabled = false;

        // Slot 1 turns back one page. ClosePage is expected on the last page turned, index 2, and
        // not on index 1.
        magazine.GetCommandFire(1, true);
        Run(2f);
        Assert.True(magazine.animatorPages[2].IsTriggerSet("ClosePage"));
        Assert.False(magazine.animatorPages[1].IsTriggerSet("ClosePage"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FanOfFireballsIsOwnedByTheShooter()
    {
        Start();
        // The fan asset serves as the staff's bullet and carries its own bullet prefab for the
        // fireballs it spawns.
        var fan = Engine.CreateAsset("Fan", g => g.AddComponent<ThreewayFireballs>().bullet = Rig.BulletPrefab());
        fan.GetComponent<ThreewayFireballs>().renderers = new Renderer[0];
        Hold(Rig.Weapon<PickupRifle>("Staff", bullet: fan));

        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();

        // Only bullets named Bullet(Clone)(Clone) count as fireballs; nine are expected, each
        // owned by the player.
        var fireballs = Object.FindObjectsOfType<Bullet>().Where(b => b.name == "Bullet(Clone)(Clone)").ToArray();
        Assert.Equal(9, fireballs.Length);
        Assert.All(fireballs, f => Assert.Same(player, f.owner));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AltFireComponentShootsAlongItsMuzzleOnceAnOldAimOverrideHasRunOut()
    {
        Start();
        var launcher = Rig.Weapon<PickupRifle>("Launcher");
        var fc = Rig.Child(launcher.gameObject, "AltFire").AddComponent<FirearmComponent>();
        fc.bullet = Rig.BulletPrefab();
        fc.muzzleTransform = new[] { launcher.muzzleTransform[0] };
        fc.aniHelperOnFire = new AniHelper[0];
        fc.precisionDefcit = 0;
        launcher.firearmComponent = new[] { fc };

        // Points the weapon at a spot ten units to the right, then waits 0.2 seconds for that
        // override to lapse.
        launcher.SetTargetOverride(launcher.transform.position + Vector3.right * 10);
        Run(0.2f);
        // Alt fire with zero precision deficit. A dot product above 0.99 keeps the bullet within
        // about 8 degrees of +z, rather than heading for the old target on the right.
        launcher.GetCommandFire(1, true);
        Engine.Step();

        var bullet = Object.FindObjectsOfType<Bullet>().Single();
        Assert.True(Vector3.Dot(bullet.transform.forward, Vector3.forward) > 0.99f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TwoHandedMeleeChargesOnHoldAndSwingsOnRelease()
    {
        Start();
        var bat = Rig.Weapon<PK_Melee2Hands>("Bat");
        var trail = Rig.Child(bat.gameObject, "Trail").AddComponent<TrailRenderer>();
        bat.trailRenderers = new[] { trail };
        bat.particleSystems = new ParticleSystem[0];
        Hold(bat);

        // Holding for 0.2 seconds should only charge with setAttack2; the swing trigger setAttack1
        // comes on release.
        Input.SetKey(KeyCode.Mouse0, true);
        Run(0.2f);
        Assert.True(player.animator.IsTriggerSet("setAttack2"));
        Assert.False(player.animator.IsTriggerSet("setAttack1"));
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
        Assert.True(player.animator.IsTriggerSet("setAttack1"));
        // During the swing the trail is on and the weapon reports an active attack; 0.3 seconds
        // later both are off.
        Assert.True(trail.enabled);
        Assert.True(bat.IsActiveAttacking());
        Run(0.3f);
        Assert.False(trail.enabled);
        Assert.False(bat.IsActiveAttacking());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ThrownGrenadeExplodesAfterItsFuseWithThePlayerAsOwner()
    {
        Start();
        var grenade = Rig.Weapon<PK_Throwable>("Grenade");
        // The grenade is switched off while its stack category and its grenade behaviour are set;
        // the behaviour's g is the explosion asset.
        grenade.gameObject.SetActive(false);
        grenade.stackCategory = PickupBase.StackCategory.Grenades;
        grenade.gameObject.AddComponent<GrenadePickupBehaviour>().g = Engine.CreateAsset("Explosion", g => g.AddComponent<Explosion>().elementalParts = new ElementalData[0]);
        grenade.gameObject.SetActive(true);
        Hold(grenade);

        // A 0.05 second press throws it: the player's hands are empty and nothing has exploded
        // yet.
        Input.SetKey(KeyCode.Mouse0, true);
        Run(0.05f);
        Input.SetKey(KeyCode.Mouse0, false);
        Assert.Null(player.equippedPickup);
        Assert.Null(Object.FindObjectOfType<Explosion>());

        // After 3.1 seconds the fuse has run out. The grenade object is destroyed, which Unity's
        // == null reports, and the explosion it left is owned by the player.
        Run(3.1f);
        Assert.True(grenade == null);
        Assert.Same(player, Object.FindObjectOfType<Explosion>().owner);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BulletKillingAnActorShowsTheDamageCountsTheKillAndDropsMoney()
    {
        Start();
        // Ten health against a 20-damage bullet, so one hit kills.
        var zombie = Rig.Target("Zombie 2", health: 10);
        zombie.moneyToDrop = 3;
        // Spawned one unit back along -z from the zombie, and stepped once before the hit is sent
        // by hand.
        var bullet = Shot(Rig.BulletPrefab(20), player, zombie.transform.position - Vector3.forward);
        Engine.Step();

        bullet.SendMessage("OnCollisionEnter", new Collision(zombie.GetComponent<Collider>()));
        Engine.Step();

        Assert.False(zombie.IsAlive());
        Assert.True(bullet == null);
        // The kill is counted under KILLED_Zombie even though the object is named Zombie 2. The
        // damage number shows the bullet's full 20, not the 10 health that was left.
        Assert.Equal(1, CurrentSaveData.GetInt("KILLED_Zombie"));
        Assert.Equal("20", Object.FindObjectOfType<DamageNumber>().text.text);
        Assert.Equal(3, Object.FindObjectsOfType<MoneyBill>().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BurningBulletKeepsDamagingByItsOwnDamage()
    {
        Start();
        var zombie = Rig.Target("Zombie");
        var prefab = Rig.BulletPrefab(20);
        // With isFire set, the hit leaves 80 health, and 0.3 seconds later burning has taken
        // another 10.
        prefab.GetComponent<Bullet>().isFire = true;
        var bullet = Shot(prefab, player, zombie.transform.position);
        Engine.Step();

        bullet.SendMessage("OnCollisionEnter", new Collision(zombie.GetComponent<Collider>()));
        Assert.Equal(80f, zombie.health);
        Run(0.3f);
        Assert.Equal(70f, zombie.health);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ArmourPiercingBulletsReachThroughArmour(bool jellyfish)
    {
        Start();
        Actor target;
        // The jellyfish is built inactive, with its plasma shell and eye animator set before it
        // wakes; otherwise a plain rigged target is used.
        if (jellyfish)
        {
            var g = new GameObject("Jellyfish");
            g.SetActive(false);
            g.AddComponent<CharacterController>();
            var j = g.AddComponent<ActorJellyfish>();
            j.plasmaShellExplosion = Rig.Child(g, "Shell");
            j.eyesAnimator = g.AddComponent<Animator>();
            target = j;
            g.SetActive(true);
        }
        else
            target = Rig.Target("Mecha");
        // Armour of 50 against an armour-piercing 20-damage bullet; both kinds of target are
        // expected to end at 81 health.
        target.armor = 50;
        var prefab = Rig.BulletPrefab(20);
        prefab.GetComponent<Bullet>().hasArmorPiercing = true;
        Shot(prefab, player, target.transform.position).SendMessage("OnCollisionEnter", new Collision(target.GetComponent<Collider>()));

        Assert.Equal(81f, target.health);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExpiredBulletIsDestroyedOnceAtTheEndOfItsLifetime()
    {
        Start();
        var spark = Engine.CreateAsset("Spark", g => g.AddComponent<Light>());
        var prefab = Rig.BulletPrefab();
        // A one-second lifetime: at 0.7 seconds the bullet still exists, and by 1.2 seconds it is
        // gone.
        prefab.GetComponent<Bullet>().lifeTime = 1;
        // The bullet spawns the spark when destroyed, so a single Light afterwards shows it was
        // destroyed once.
        var spawn = prefab.AddComponent<BulletOnDestroySpawn>();
        spawn.bulletRef = prefab.GetComponent<Bullet>();
        spawn.objectToSpawnOnDestroy = spark;
        spawn.elementalParts = new ElementalData[0];
        var bullet = Shot(prefab, player, Vector3.zero);

        Run(0.7f);
        Assert.False(bullet == null);
        Run(0.5f);
        Assert.True(bullet == null);
        Assert.Single(Object.FindObjectsOfType<Light>());
        Assert.Empty(Engine.Exceptions);
    }
}
