/*
 * Base weapon that turns a held trigger into spawned bullets. UpdateWeapon counts down the cadence
 * and calls FireNow while the trigger is held, and semi-automatic guns need a release between
 * shots. FireNow takes ammo and picks a direction from the muzzle or a recent target override,
 * plus random spread. It moves the spawn point back when something lies between owner and muzzle,
 * spawns and configures the bullet, then rotates to the next muzzle.
 */
using UnityEngine;

public class FirearmComponent : MonoBehaviour
{
    internal Actor owner;
    internal Actor_Walker aw;
    public Element ammoType;
    internal Collider[] cols;
    public Transform cartridgeSpawnPos;
    public int bonusAmmo = 30;
    public float bulletDamage = 5f;
    public float weaponCadence = 0.5f;
    float currentCadence = 0f;
    public GameObject bullet;
    public bool isAutomatic;
    public float precisionDefcit = 0.5f;
    public ParticleSystem particleSys;

    public Transform[] muzzleTransform;

    public int bulletsPerAmmo = 1;
    /// <summary>
    /// -1 means no rounds remain from the last ammo unit, so the first shot always consumes ammo.
    /// </summary>
    int currentBulletPerAmmo = -1;


    int muzzleIndex = 0;

    /// <summary>
    /// Frames left on a rotation set by SetTargetOverride; it counts down in UpdateWeapon and the
    /// override applies only while above zero.
    /// </summary>
    internal int targetFramesLifetime;

    internal Quaternion rotationOverride;

    public AudioSource audioSource;

    public AniHelper[] aniHelperOnFire;

    internal float aimRatio = 1f;

    public bool trigger1IsOn;

    public bool skipAmmoOverride;

    /// <summary>
    /// Set when the trigger is released; a non-automatic weapon fires only with it set, giving one
    /// shot per press.
    /// </summary>
    bool dogIsReady;


    public virtual void GotEquipped(ActorHandy owner, Collider[] cols)
    {
        this.owner = owner;
    }


    public virtual void GetCommandFire(int trigger, bool pressed)
    {
        trigger1IsOn = pressed;
    }

    public void SetTargetOverride(Vector3 targetPos)
    {
        var dir = targetPos - muzzleTransform[muzzleIndex].transform.position;

        // UpdateWeapon decrements before firing, so the override only affects shots in the next
        // two updates unless renewed.
        targetFramesLifetime = 3;
        rotationOverride = Quaternion.LookRotation(dir);
    }

    internal void SetAimRatio(float aimRatio)
    {

        this.aimRatio = aimRatio;
    }

    float RandomRange(float min, float max)
    {
        return Random.Range(min, max);
    }

    public virtual void UpdateWeapon()
    {
        targetFramesLifetime--;
        if (!trigger1IsOn)
        {
            dogIsReady = true;

        }
        currentCadence -= Time.deltaTime;
        // Cadence keeps counting down while the trigger is up, so a shot is ready as soon as
        // weaponCadence has passed.
        if ((currentCadence <= 0f) && trigger1IsOn)
        {
            if (isAutomatic || dogIsReady)
            {
                dogIsReady = false;
                FireNow();
            }
        }
    }

    public virtual void FireNow()
    {
        if (!skipAmmoOverride)
        {
            if (owner)
            {
                if (owner.usesAmmo)
                {
                    if (bulletsPerAmmo <= 1)
                    {

                        aw = owner as Actor_Walker;
                        if (!aw.UseAmmo(ammoType, 1))
                        {
                            return;
                        }
                    }
                    else
                    {
                        //SISTEMA DE MUNICAO POR MUNICAO
                        if (currentBulletPerAmmo > 0)
                        {
                            // With bulletsPerAmmo 3, one ammo unit sets this to 2, so the next two
                            // shots are free and the fourth takes ammo again.
                            currentBulletPerAmmo--;

                        }
                        else
                        {
                            aw = owner as Actor_Walker;
                            if (!aw.UseAmmo(ammoType, 1))
                            {
                                return;
                            }
                            currentBulletPerAmmo = bulletsPerAmmo - 1;
                        }
                    }

                    GameCamera.instance.ShakeByFiringWeapon(bulletDamage, 1f);

                }
            }
        }
         
        if (owner)
        {
            owner.SetSpecialCommand1();
        }
        currentCadence = weaponCadence;


        Vector3 euler;
        euler = new Vector3();
        if (targetFramesLifetime > 0)
        {
            euler = rotationOverride.eulerAngles;
        }
        else
        {
            euler = muzzleTransform[muzzleIndex].transform.eulerAngles;
        }

        float finalPrecision = precisionDefcit;

        // Spread widens with poor aim: aimRatio 1 keeps precisionDefcit, aimRatio 0 adds 35
        // degrees, so with 0.5 each axis gets up to about ±18 degrees.
        finalPrecision += (1f - aimRatio) * 35f;

        euler += new Vector3(RandomRange(-finalPrecision, finalPrecision), RandomRange(-finalPrecision, finalPrecision), RandomRange(-finalPrecision, finalPrecision));

        if (audioSource)
        {
            audioSource.Play();
        }


        bool raycastCollided = false;
        Vector3 raycastVector = Vector3.zero;

        //effective raycast
        if (owner)
        {
            Vector3 originPos = owner.GetCenterPos();

            raycastVector = muzzleTransform[muzzleIndex].transform.position - originPos;
            // Casts from the owner's centre to the muzzle; any hit other than the owner's own
            // rigidbody marks geometry between them.
            RaycastHit[] raycastHit = Physics.RaycastAll(originPos, raycastVector, raycastVector.magnitude, LayerData.LayersToIgnoreGeneral());


            for (int i = 0; i < raycastHit.Length; i++)
            {
                if ((raycastHit[i].rigidbody) && (raycastHit[i].rigidbody == owner.rigid)) //if collided with its owner
                {
                }
                else
                {
                    raycastCollided = true;
                    Debug.Log("inside case with " + raycastHit[i].transform.gameObject.name);

                }
            }
        }

        var spawnPos = muzzleTransform[muzzleIndex].transform.position;

        if (raycastCollided)
        {
            // The spawn point is moved back along the weapon's backward axis by the
            // centre-to-muzzle length, and spread is re-rolled from the muzzle rotation,
            // discarding any target override.
            spawnPos = spawnPos + -transform.forward * raycastVector.magnitude;
            euler = muzzleTransform[muzzleIndex].transform.eulerAngles;
            euler += new Vector3(RandomRange(-finalPrecision, finalPrecision), RandomRange(-finalPrecision, finalPrecision), RandomRange(-finalPrecision, finalPrecision));
        }

        //FIDAPUTA, TESTE, É PARA MANDAR O BUTRALHO NO LUGAR CERTO !!!!!
        if (owner && owner.isMainPlayer)
        {
            // For the main player the aim is replaced by a straight line from the muzzle to the
            // camera target, dropping the random spread.
            Vector3 originalPointer = GameCamera.GetTargetPos() - muzzleTransform[muzzleIndex].transform.position;
            rotationOverride = Quaternion.LookRotation(originalPointer);
            euler = rotationOverride.eulerAngles;
        }

        var bulletObject = Object.Instantiate<GameObject>(bullet, spawnPos, Quaternion.Euler(euler));

        var firedBullet = bulletObject.GetComponent<Bullet>();
        firedBullet.SetOwner(owner);
        firedBullet.IgnoreCollisionsFrom(cols, null);
        firedBullet.SetDamage(bulletDamage);

        if (owner && owner.isMainPlayer)
        {
            Vector3 pos = GameCamera.instance.transform.position;
            Vector3 dir = GameCamera.instance.transform.forward;

            Debug.Log("caralholo");
            // Main-player bullets also get the camera position and forward direction through
            // SetTruePhysics.
            firedBullet.SetTruePhysics(pos, dir);
        }

        if (owner) owner.GetBulletFiredJustBecause(firedBullet);

        // Colliders are refreshed from the owner and ignored a second time, after the owner's hook
        // has seen the bullet.
        if (owner) cols = owner.GetColliders();
        firedBullet.IgnoreCollisionsFrom(cols, null);

        SoundSpaceSim.RegisterSound(transform.position, 16);

        if (!owner)
        {
            Debug.Log("why there's no owner on weapon " + name + "?");
        }


        if (particleSys)
        {
            particleSys.transform.position = muzzleTransform[muzzleIndex].transform.position;
            particleSys.Play();
        }


        bulletObject.SetActive(true);
        // Muzzles are used in turn and wrap to 0, so multi-barrel weapons alternate each shot.
        muzzleIndex++;
        if (muzzleIndex >= muzzleTransform.Length)
        {
            muzzleIndex = 0;
        }

        foreach (var ani in aniHelperOnFire)
        {
            ani.TriggerAnimation();
        }
    }

    internal virtual void Unequip()
    {
    }
}
