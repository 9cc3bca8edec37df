/*
 * Moves a projectile each frame. Bullets with a Rigidbody get their velocity once in StartZL;
 * bullets without one cast a ray over the distance covered this frame and step the transform
 * forward. Both paths end in OnBulletCollision, which looks up an Actor on the hit collider,
 * applies damage, spawns blood or metal through ShowDamageResult and decides whether the bullet is
 * destroyed; when it reports no actor hit, callers spawn wall particles by tag. Spawners configure
 * the bullet through SetOwner, IgnoreCollisionsFrom, SetDamage, SetTruePhysics, SetArcToTargetPos
 * or SetEnemyDeficities, and SetArcToTargetPos must run before StartZL or its velocity is
 * overwritten.
 */
using InControl;
using UnityEngine;
using zl;

/// <summary>
/// Bullet class, very simple character
/// </summary>
public class Bullet : Actor
{
    /// <summary>
    /// Travel speed in units per second; StartZL turns it into Rigidbody velocity, and the ray path
    /// multiplies it by the frame time.
    /// </summary>
    public float speed = 100;
    /// <summary>
    /// Seconds left to live; UpdateBulletWalk subtracts frame time and destroys the bullet once it
    /// drops below zero.
    /// </summary>
    public float lifeTime = 3;
    /// <summary>
    /// Damage handed to ApplyFixedDamage; zero makes OnBulletCollision skip all non-bounce actor
    /// lookup, though the bullet can still be destroyed.
    /// </summary>
    public float fixedDamage;
    public bool isFire;
    /// <summary>
    /// Raised on lifetime expiry and on impacts that reach the end of OnBulletCollision;
    /// BulletOnDestroySpawn hooks it to spawn effects.
    /// </summary>
    public System.Action OnBulletHit;
    /// <summary>
    /// Raised only by bouncing bullets that damage an actor and keep flying because
    /// bounceButDestroyOnActors is off.
    /// </summary>
    public System.Action<Actor> OnBulletHitElement;
    [HideInInspector]
    public Actor owner;
    [HideInInspector]
    public Actor lastOwner;

    public Actor.DamageType damageType;
    /// <summary>
    /// True when a Rigidbody was present at StartZL; when false, UpdateBulletWalk moves the bullet
    /// by raycasting itself.
    /// </summary>
    internal bool usesRigidbody;
    public bool bounceable;
    /// <summary>
    /// Only consulted for bounceable bullets: an actor hit then destroys the bullet instead of
    /// letting it keep bouncing.
    /// </summary>
    public bool bounceButDestroyOnActors = true;

    //for the true physics rigidbodyless implementation which will, one day hopefully, return.
    bool useAltPhysics;
    Vector3 truePosition;
    Vector3 trueDirection;
    public GameObject railtrail;
    /// <summary>
    /// Spacing between spawned railtrail copies; zero or less turns trail spawning off.
    /// </summary>
    public float railtrailDis = 0f;
    /// <summary>
    /// Distance already covered by spawned trail pieces, compared with traveledDistance to know how
    /// many pieces are owed.
    /// </summary>
    float railrun = 0f;

    //could use a type of material for this.
    public Renderer[] renderers;
    private float traveledDistance=0;

    private int numUpdates;

    public LayerMask hitLayermask;

    /// <summary>
    /// The first walking frame records the start point in startpos; each trail piece is then placed
    /// one spacing further along.
    /// </summary>
    bool firsttime = true;
    Vector3 startpos;

    public bool extraExcessiveDebugs;
    bool skipSetSpeed;

    /// <summary>
    /// When positive, added to the stagger of every actor damaged, in ShowDamageResult.
    /// </summary>
    public float forcedStaggerLock;
    /// <summary>
    /// When true, hitting something that takes no damage leaves the bullet alive; OnBulletHit still
    /// fires.
    /// </summary>
    public bool dontDestroyOnDefaultCollisions = false;
    public AudioClip bouceSound;

    public bool hasArmorPiercing;

    public Collider bulletCollider;

    /// <summary>
    /// Stored by IgnoreCollisionsFrom even when no bulletCollider is assigned; DebugTest logs it.
    /// </summary>
    internal Collider[] colsToIgnore;

    /// <summary>
    /// Counts the collider pairs registered with IgnoreCollision; BulletShotgun also increments it
    /// and logs it in its DebugTest.
    /// </summary>
    public int km = 0;

    /// <summary>
    /// Set by SetEnemyDeficities; BulletShotgun checks it to slow its pellet template the same way.
    /// </summary>
    internal bool speedDefcit;

    public override void AwakeZL()
    {
        base.AwakeZL();
    }

    public override void StartZL()
    {
        base.StartZL();

        
        // Decided once here, so a Rigidbody added after StartZL does not switch the bullet off the
        // ray-walking path.
        usesRigidbody = this.rigid != null;
        // skipSetSpeed is set by SetArcToTargetPos, so an arc velocity assigned before StartZL
        // survives; otherwise the bullet flies straight along its forward axis at speed.
        if (!skipSetSpeed && usesRigidbody)
        {
            rigid.velocity = transform.forward * speed;
        }
        gameObject.layer = LayerData.BULLET;
    }

    /// <summary>
    /// removes velocity aand prevents the rigidbodyfrom reaching any collisions from now on. only works if the bullet is already freeflying
    /// </summary>
    internal void HaltMovement()
    {
        if (rigid)
        {
            // A kinematic body is no longer moved by physics, so the current flight stops at once.
            rigid.isKinematic = true;
        }
        enabled = false;
    }

    /// <summary>
    /// One movement step of deltaTime seconds: for non-Rigidbody bullets it raycasts ahead and
    /// either resolves the closest valid hit or moves forward; then it counts down the lifetime for
    /// every bullet.
    /// </summary>
    public void UpdateBulletWalk(float deltaTime)
    {
        // The mask is re-read from LayerData on every step, so a value set on the field in the
        // inspector is replaced.
        hitLayermask = LayerData.instance.bulletHitAbles;
        //Check raycast
        if (!usesRigidbody)
        {
            Vector3 origPos = transform.position;
            Vector3 endPos;

            float distancePerFrame = deltaTime * speed;

            // traveledDistance grows every step even when the trail is off; only the trail logic
            // reads it.
            traveledDistance += distancePerFrame;
            
            if (railtrailDis > 0)
            {
                //railrun happens once for each metre of travelled dis.
                if (firsttime)
                {
                    startpos = origPos;
                    firsttime = false;
                }
                // Example: spacing 0.5 and 1.2 units travelled spawns pieces at 0.5, 1.0 and 1.5
                // from the start, leaving railrun at 1.5, so the next piece waits until travel
                // passes 1.5. Pieces follow the current forward axis and share the bullet's
                // parent.
                while (railrun < traveledDistance)
                {
                    startpos += transform.forward * railtrailDis;
                    Instantiate(railtrail, startpos, transform.rotation, transform.parent);

                    railrun += railtrailDis;
                }

            }

            //start using the transform's coordinates, but then just change to keep on track with true position.

            Vector3 rayStartPos;
            Vector3 forward;
            // With alt physics the ray follows the stored true position and direction, while the
            // visible transform keeps moving along its own forward axis further down.
            if (useAltPhysics)
            {
                rayStartPos = truePosition;
                forward = trueDirection;
            }
            else
            {
                rayStartPos = origPos;
                forward = this.transform.forward;
            }



            if (extraExcessiveDebugs)
            {
                Debug.Log("-=Init Raycast. Layermask: " + hitLayermask.ToString() + " owner: "+owner);
                Debug.DrawLine(rayStartPos, rayStartPos + forward.normalized * distancePerFrame,Color.blue,0.1f );
                Debug.DrawLine(rayStartPos, rayStartPos + Vector3.up * distancePerFrame*0.5f, Color.cyan, 0.1f);
                Debug.Log("--ray start pos: "+ rayStartPos +" ray endpos: "+ (rayStartPos + forward.normalized * distancePerFrame));
            }
            // The ray spans exactly this frame's travel, so thin colliders crossed between frames
            // are still caught at high speed; RaycastAll returns hits in no set order, hence the
            // search for the closest below.
            RaycastHit[] hits = Physics.RaycastAll(rayStartPos, forward, distancePerFrame, hitLayermask);
            if (extraExcessiveDebugs)
            {
                Debug.Log("-xxx-numhits "+hits.Length+ " layermask: " + hitLayermask.ToString());
                Debug.DrawLine(rayStartPos + forward * distancePerFrame, rayStartPos + forward * distancePerFrame- Vector3.up*0.5f, Color.yellow);
                Debug.DrawLine(rayStartPos, rayStartPos-Vector3.up*0.5f, Color.yellow);
                Debug.DrawLine(rayStartPos + forward * distancePerFrame- Vector3.up * 0.5f, rayStartPos - Vector3.up * 0.5f, Color.yellow);

                RaycastHit[] hitsEverything = Physics.RaycastAll(rayStartPos, forward, distancePerFrame);
                string boqueteo = "raycast ALL REALLY ALL. Hits: "+ hits.Length;
                foreach (var item in hitsEverything)
                {
                    boqueteo += " -boqueta hit on " + item.collider.name + " its layer is: " +item.collider.gameObject.layer;
                }
                Debug.Log("XOXOXOXOXOXOXo-----   " + boqueteo+"END OF EXTRADUFUCK");
            }

            // Starts above any possible hit distance: a ray of length distancePerFrame reports
            // hits at most that far, so the first valid hit always replaces it.
            float shortestDis = distancePerFrame+ distancePerFrame;
            int shortestIndex = -1;
            for (int i = 0; i < hits.Length; ++i)
            {

                //why the fuck was this here?

                if (owner)
                {
                    // Only colliders on the owner's own GameObject are skipped; colliders on its
                    // child objects still count as hits.
                    if (hits[i].collider.gameObject == owner.gameObject)
                    {
                        if (extraExcessiveDebugs)
                        {
                            Debug.Log("--hit owner " + owner + " at index " + i);
                        }
                        continue;
                    }
                }

                if (extraExcessiveDebugs)
                {
                    Debug.Log("--lets check " + hits[i].collider.gameObject.name + " (obj: " + hits[i].collider.gameObject);
                }

                //keep track of closest collision. if this is a piercing bullet, it would be better to detect which is the first hit.
                if (hits[i].distance < shortestDis)
                {
                    shortestDis = hits[i].distance;
                    shortestIndex = i;
                }
            }

            // On a hit the bullet snaps to the contact point and returns at once, so the lifetime
            // countdown below is skipped for that frame.
            if (shortestIndex >= 0)
            {
                RaycastHit hit = hits[shortestIndex];

                if (extraExcessiveDebugs)
                {
                    Debug.Log("--selected " + hits[shortestIndex].collider.gameObject.name + " as collided!");
                }

                endPos = hit.point;
                transform.position = endPos;
                // A false result means no actor was damaged, so wall particles are spawned at the
                // hit point.
                if (!OnBulletCollision(hit.collider, hit.point))
                {
                    ShowWallHitEffect(hit.collider.gameObject, hit.point, hit.normal);//bloodAndDie() does not create bullet holes. hardcoded.
                }
                //break it here.
                return;
            }
            else
            {
                // No hit: advance one frame's distance. Example: speed 100 over a 0.02 s frame
                // moves 2 units.
                if (!useAltPhysics)
                {
                    transform.position = rayStartPos + forward.normalized * distancePerFrame;
                }
                else
                {
                    // Alt physics keeps two positions: the transform advances along its own
                    // forward while truePosition advances along trueDirection for the next ray.
                    transform.position = transform.position + transform.forward * distancePerFrame;
                    truePosition = rayStartPos + forward.normalized * distancePerFrame;
                }
                if (extraExcessiveDebugs)
                {
                    Debug.DrawLine(rayStartPos+Vector3.up*0.2f, rayStartPos + forward.normalized * distancePerFrame+ Vector3.up * 0.2f, Color.green, 0.1f);
                }

            }
        }
        // Lifetime also runs for Rigidbody bullets, since this part sits outside the ray-walking
        // block.
        lifeTime -= deltaTime;
        if (lifeTime < 0f)
        {
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so listeners invoked right after still
            // find the object alive.
            OnBulletHit?.Invoke();
        }
        if (extraExcessiveDebugs)
        {
            Debug.Log("-===== END ======-");
        }
    }
    public override void UpdateZL()
    {
        // Frozen time skips everything, including the first-update aim check and the lifetime
        // countdown.
        if (Time.timeScale == 0) { return; }
        if (extraExcessiveDebugs)
        {
            Debug.Log("-= update on bullet "+gameObject.name+" =-");
        }
        RaycastHit hit;
        // numUpdates is still zero only on the very first update, so this aiming ray runs once per
        // bullet.
        if (!usesRigidbody && numUpdates == 0 && useAltPhysics)
        {
            if (Physics.Raycast(truePosition, trueDirection, out hit, 32, LayerData.instance.bulletHitAbles))
            {
                if (hit.distance > 3)//too close collisions will make the bullet veeery erratic. to prevent this, only on very long rays we consider this.
                {
                    transform.LookAt(hit.point);
                }
            }
        }
        numUpdates++;

        UpdateBulletWalk(Time.deltaTime);
    }

    /// <summary>
    /// Gives a Rigidbody bullet a lobbed velocity toward targetPos using a fixed 1.5 s flight time,
    /// and sets skipSetSpeed so StartZL keeps that velocity; the object needs a Rigidbody
    /// component.
    /// </summary>
    internal void SetArcToTargetPos(Vector3 targetPos)
    {
        //precalculate it
        var arcyVelocity = calculateBestThrowSpeed(transform.position, targetPos, 1.5f);

        //set it!
        rigid = GetComponent<Rigidbody>();
        rigid.velocity = Vector3.zero;
        rigid.velocity = arcyVelocity;
        skipSetSpeed = true;
    }

    /// <summary>
    /// Horizontal speed is twice the flat distance over t, and the vertical speed is y/t plus 0.55
    /// g t. Example: target 6 east and 8 north at equal height, t 1.5, gravity magnitude 9.81: xz
    /// is 10*2 = 20, giving 13.33 along the flat direction, and v0y is 0 + 0.55*9.81*1.5, about
    /// 8.09. A target straight above has a zero flat direction, so only y is set.
    /// </summary>
    Vector3 calculateBestThrowSpeed(Vector3 origin, Vector3 target, float timeToTarget)
    {
        // calculate vectors
        Vector3 toTarget = target - origin;
        Vector3 toTargetXZ = toTarget;
        toTargetXZ.y = 0;

        // calculate xz and y
        float y = toTarget.y;
        float xz = toTargetXZ.magnitude*2;

        // calculate starting speeds for xz and y. Physics forumulae deltaX = v0 * t + 1/2 * a * t * t
        // where a is "-gravity" but only on the y plane, and a is 0 in xz plane.
        float t = timeToTarget;
        float v0y = y / t + 0.55f * Physics.gravity.magnitude * t;
        float v0xz = xz / t;

        // create result vector for calculated starting speeds
        Vector3 result = toTargetXZ.normalized;        // get direction of xz but with magnitude 1
        result *= v0xz;                                // set magnitude of xz to v0xz (starting speed in xz plane)
        result.y = v0y;                                // set magnitude of y to v0y (starting speed of y plane)

        return result;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        // Uses the first contact point; the vector passed as normal runs from the bullet's
        // position to that point rather than being the surface normal.
        if (!OnBulletCollision(collision.collider,collision.contacts[0].point))
        {
            ShowWallHitEffect(collision.gameObject, collision.GetContact(0).point, collision.GetContact(0).point - transform.position);
        }
    }
    public void ShowWallHitEffect(GameObject obj, Vector3 position, Vector3 normal)
    {
        // Each impact spawns four pooled particles whose element type follows the hit object's
        // tag; untagged objects or unknown tags get concrete.
        int particleCount =4;
        if (obj.tag == "rock" || obj.tag == "concrete")
        {
            for (int i = 0; i < particleCount; i++)
            {
                PoolManager.CreateElementalAt(position, PoolManager.ElementType.Concrete,true);
            }
        }
        else if (obj.tag == "wood")
        {
            for (int i = 0; i < particleCount; i++)
            {
                PoolManager.CreateElementalAt(position, PoolManager.ElementType.Wood, true);
            }
        }
        else if (obj.tag == "steel")
        {
            for (int i = 0; i < particleCount; i++)
            {
                PoolManager.CreateElementalAt(position, PoolManager.ElementType.Steel, true);
            }
        }
        else if (obj.tag == "glass")
        {
            for (int i = 0; i < particleCount; i++)
            {
                PoolManager.CreateElementalAt(position, PoolManager.ElementType.Glass, true);
            }
        }
        else
        {
            for (int i = 0; i < particleCount; i++)
            {
                PoolManager.CreateElementalAt(position, PoolManager.ElementType.Concrete, true);
            }
        }
    }
    /// <summary>
    /// Ture, if bullet wants to be destroyed.
    /// </summary>
    /// <param name="collider"></param>
    /// <param name="hitpoint"></param>
    /// <returns></returns>
    public virtual bool OnBulletCollision(Collider collider, Vector3 hitpoint)
    {
        // The return value is hitActor, whether an actor took damage, which callers use to skip
        // wall particles; destruction is decided inside.
        bool hitActor = false;
        Actor a;
        // trueDamage starts as fixedDamage and becomes what ApplyFixedDamage returns; fixedDamage
        // minus it is passed on as the armor share that adds metal particles.
        float trueDamage=fixedDamage;

        if (bounceable)
        {
            // Bouncing needs a Rigidbody and only reacts above 5 units per second; slower contacts
            // do nothing and return false.
            if (rigid.velocity.magnitude > 5)
            {
                if (bouceSound)
                {
                    SoundManager.PlaySoundAt(bouceSound, transform.position);
                }
                //fancy bounceable bullet
                if (collider.attachedRigidbody)
                {
               

                    // The lookup prefers the attached Rigidbody's object, so a collider on a child
                    // part still finds the actor on the body.
                    a = collider.attachedRigidbody.GetComponent<Actor>();
                }
                else
                {
                    a = collider.gameObject.GetComponent<Actor>();
                }
                if (a && a != owner)
                {//bounceable bullet hit something worth damaging, lets also stop it.
                    // Fire applies whenever isFire is set, or when the damage type is Fire and the
                    // target is not the main player; the Fire damage goes through ApplyFixedDamage
                    // and ReceiveFireDamage is called as well.
                    if(isFire || (damageType == DamageType.Fire && !a.isMainPlayer))
                    {
                        trueDamage = a.ApplyFixedDamage(fixedDamage, transform.position, owner, Actor.DamageType.Fire, hasArmorPiercing);
                        a.ReceiveFireDamage(fixedDamage, transform.position, owner);
                    }
                    else
                    {
                         trueDamage = a.ApplyFixedDamage(fixedDamage, transform.position, owner, damageType, hasArmorPiercing);
                    }
                    ShowDamageResult(a, hitpoint, trueDamage, fixedDamage-trueDamage);
                    hitActor = true;

                }
                // Bounceable bullets never reach the destroy logic further down; unless this
                // branch destroys them, they keep flying after any hit.
                if (hitActor && bounceButDestroyOnActors)
                {
                    OnBulletHit?.Invoke();

                    if (extraExcessiveDebugs)
                    {
                        Debug.Log("-booooounnnce!");
                    }
                    Destroy(this.gameObject);
                    return true;
                }
                else if(hitActor)
                {
                    OnBulletHitElement?.Invoke(a);
                }
            }

            // False here also makes callers spawn wall particles for a bounce that damaged an
            // actor but kept flying.
            return false;
            
        }

        //a stupid test.
        bool hitDamageable = false;

        // Zero-damage bullets skip the actor lookup, so hitActor stays false and they fall through
        // to the destroy rule.
        if (fixedDamage != 0)//bullets hitting stuff.
        {
            Rigidbody r = collider.attachedRigidbody;
            if (r) //if yeah.
            {
                if (extraExcessiveDebugs)
                {
                    Debug.Log("-has rigid");
                }
                Actor a0 = r.GetComponent<Actor>();
                // && binds tighter than ||, so this reads (a0 && a0 == owner) || a0 == lastOwner;
                // it also returns early when a0 and lastOwner are both null. An early return
                // neither destroys the bullet nor raises OnBulletHit.
                if (a0 && a0 == owner || a0 == lastOwner)
                {
                    return false;
                }

                if (a0)
                {//if yeah
                    if (isFire || (damageType == DamageType.Fire && !a0.isMainPlayer))
                    {
                        trueDamage = a0.ApplyFixedDamage(fixedDamage, transform.position, owner, Actor.DamageType.Fire, hasArmorPiercing);
                        a0.ReceiveFireDamage(fixedDamage, transform.position, owner);
                    }
                    else
                    {
                        trueDamage = a0.ApplyFixedDamage(fixedDamage, transform.position, owner, damageType, hasArmorPiercing);
                    }
                    //yay, bullet id worth.
                    hitDamageable = true;
                    hitActor = true;
                    ShowDamageResult(a0, hitpoint, trueDamage, fixedDamage - trueDamage);
                }
            }
            else//does not have rigidbody.
            {
                // Without a Rigidbody, only the collider's own GameObject is searched for an
                // Actor.
                Actor a1 = collider.gameObject.GetComponent<Actor>();

                if (a1)
                {
                    //redundant.
                    if (a1 && a1 == owner || a1 == lastOwner)
                    {
                        return false;
                    }
                    if (extraExcessiveDebugs)
                    {
                        Debug.Log("-doesnot has rigid");
                    }
                    if (isFire || (damageType == DamageType.Fire && !a1.isMainPlayer))
                    {
                        trueDamage = a1.ApplyFixedDamage(fixedDamage, transform.position, owner, Actor.DamageType.Fire, hasArmorPiercing);
                        a1.ReceiveFireDamage(fixedDamage, transform.position, owner);
                    }
                    else
                    {
                        trueDamage = a1.ApplyFixedDamage(fixedDamage, transform.position, owner, damageType, hasArmorPiercing);
                    }
                    hitDamageable = true;
                    hitActor = true;
                    ShowDamageResult(a1, hitpoint, trueDamage, fixedDamage - trueDamage);
                }
            }

        }

        if (extraExcessiveDebugs)
        {
            Debug.Log("-NO FUCK FOUND!!!!!!");
        }

        //die
        if(hitDamageable || !dontDestroyOnDefaultCollisions) {
            Destroy(this.gameObject);
        }
        // Raised for every non-bounce impact that gets past the owner checks, whether or not the
        // bullet was destroyed.
        OnBulletHit?.Invoke();
        return hitActor;
    }

    internal void SetExtraArmorPiercing(bool hasArmorPiercing)
    {
        this.hasArmorPiercing = hasArmorPiercing;

    }

    internal virtual void SetTruePhysics(Vector3 trueSpawnPos, Vector3 trueEuler)
    {
        // The second vector is used as the ray direction as given, with no conversion from angles.
        useAltPhysics = true;
        truePosition = trueSpawnPos;
        trueDirection = trueEuler;
    }

    /// <summary>
    /// Both owner and lastOwner become the same actor, and OnBulletCollision then excludes both
    /// from damage.
    /// </summary>
    internal void SetOwner(Actor owner)
    {
        this.owner = owner;
        lastOwner = owner;
    }
    internal Actor GetOwner()
    {
        return owner;
    }

    public virtual void IgnoreCollisionsFrom(Collider[] cols,PickupRifle weapon)
    {

        // A null array leaves colsToIgnore unchanged.
        if (cols == null) { return; }
        colsToIgnore = cols;
        // Without a bulletCollider the array is stored but no pair is registered with the physics
        // engine.
        if (bulletCollider)
        {
            foreach (var item in cols)
            {
                Physics.IgnoreCollision(bulletCollider, item);
                km++;
            }
        }

    }

    public virtual void DebugTest()
    {
        Debug.Log("coll list: " + colsToIgnore);
    }

    void ShowDamageResult(Actor a, Vector3 hitPoint, float dmg, float armorDamage =0)
    {
        if (forcedStaggerLock >0)
        {
            a.AddExtraStagger(forcedStaggerLock);
        }
        // Dead targets triple the damage figure used here, giving a bigger particle burst.
        if (!a.IsAlive())
        {
            dmg *= 3;
        }


        //particle that shows damage received
        int level = Mathf.RoundToInt( dmg*0.1f);

        // Example: 30 damage gives level 3, so 1 plus a random value between 0 and 3 particles; on
        // a dead target it becomes 90 and level 9.
        int bloodParticles = 1 + Utils.Random(0,level);

        int howManyBloods = bloodParticles;
        int howManyMetals = 0;


        //blood exception
        if (!a.isMeat)
        {
            howManyMetals = bloodParticles;
            howManyBloods = 0;
        }
        // Damage absorbed by armor adds metal: 10 absorbed adds floor(3.0) = 3, while 3 absorbed
        // adds floor(0.9) = 0.
        howManyMetals  += Mathf.FloorToInt(armorDamage * 0.3f);
        if (a.dontDrawBloodOrMetalOnHit)
        {
            howManyBloods = 0;
            howManyMetals = 0;
        }

        for (int i = 0; i < howManyBloods; i++)
        {
            Vector3 randomNess = new Vector3(Utils.Random(-0.125f, 0.125f), Utils.Random(-0.125f, 0.125f), Utils.Random(-0.125f, 0.125f));
            // Particles spawn half a unit back along the bullet's path from the hit point,
            // jittered up to 0.125 per axis, so they appear on the near side of the surface.
            var particle = PoolManager.CreateElementalAt(hitPoint - transform.forward * 0.5f + randomNess, PoolManager.ElementType.Blood);
            if (!a.isMeat)
            {
                particle = PoolManager.CreateElementalAt(hitPoint - transform.forward * 0.5f + randomNess, PoolManager.ElementType.Steel);
            }
            // Only dead targets give particles an extra upward push between 0.25 and 2 units per
            // second.
            if(!a.IsAlive()) particle.GetComponent<Rigidbody>().velocity += Vector3.up * Utils.Random(0.25f, 2);
        }
        for (int i = 0; i < howManyMetals; i++)
        {
            Vector3 randomNess = new Vector3(Utils.Random(-0.125f, 0.125f), Utils.Random(-0.125f, 0.125f), Utils.Random(-0.125f, 0.125f));
            var particle = PoolManager.CreateElementalAt(hitPoint - transform.forward * 0.5f + randomNess, PoolManager.ElementType.Steel);
            if (!a.IsAlive()) particle.GetComponent<Rigidbody>().velocity += Vector3.up * Utils.Random(0.25f, 2);
        }
    }

    public virtual void SetDamage(float newDamageValue)
    {
        fixedDamage = newDamageValue;
    }

    /// <summary>
    /// Drops speed to 35% while doubling lifetime, so range falls to 70%: 100 speed over 3 s covers
    /// 300 units, afterwards 35 over 6 s covers 210. Calling it again compounds the change.
    /// </summary>
    internal void SetEnemyDeficities()
    {
        speed *= 0.35f;
        speedDefcit = true;
        lifeTime *= 2;
    }
}
