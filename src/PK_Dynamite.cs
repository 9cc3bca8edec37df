/*
 * Models a hand-held stick of dynamite whose fuse is lit, held and thrown by fire commands. It
 * explodes through Die when the fuse runs out or when the thrown stick hits something.
 * GetCommandFire records trigger state, grows the throw strength and calls ThrowIt. UpdateZL
 * lights the fuse, checks for expiry and, after a lit throw, traces the flight. GotEquipped and
 * Unequip move the lighter and right-hand models between their show and hidden anchors.
 */
using UnityEngine;

public class PK_Dynamite : PickupBase {
    public WireSect wireSect;
    public float fuseTime = 5;
    public AniHelper litAniHelper;
    public GameObject lighterHand;
    public Transform lighterHiddenPos;
    public Transform lighterShowPos;
    public GameObject rightHand;
    public Transform rightHiddenPos;
    public Transform rightShowPos;

    /// <summary>
    /// Multiplier on the throw vector. It starts at 1 and only grows while trigger 0 stays pressed
    /// on a lit fuse.
    /// </summary>
    private float throwStrength = 1;
    private bool trigger1IsOn;
    private bool wasDropped;
    private bool destroyOnContact;
    
    private Actor oldOwner;
    
    private Vector3 oldPos;

    public override void AwakeZL() {
        base.AwakeZL();
        lighterHand.SetActive(false);
    }
    
    public override void UpdateZL() {
        base.UpdateZL();
        IsEquipped();
        UpdateWeapon();
        trigger1IsOn = false;
    }

    public override void GotEquipped(ActorHandy owner) {
        base.GotEquipped(owner);
        lighterHand.transform.position = lighterShowPos.transform.position;
        lighterHand.SetActive(true);

        rightHand.transform.position = rightShowPos.transform.position;
        rightHand.transform.rotation = rightShowPos.transform.rotation;
    }

    public override void Unequip() {
        // A thrown stick keeps its burning fuse; only a stick unequipped without being thrown has
        // its wire reset.
        if(!wasDropped) {
            wireSect.Reset();
        }
        base.Unequip();
        lighterHand.transform.position = lighterHiddenPos.transform.position;
        lighterHand.SetActive(false);

        rightHand.transform.position = rightHiddenPos.transform.position;
        rightHand.transform.rotation = rightHiddenPos.transform.rotation;
    }

    private void UpdateWeapon() {
        if(trigger1IsOn) {
            FireNow();
            litAniHelper.TriggerAnimation();
        }
        // Fuse expiry takes priority over the trajectory check. A stick still in hand is dropped
        // and unequipped first, then Die runs once, guarded by IsAlive.
        if(wireSect.IsLit() && wireSect.TimeIsUp()) {
            if(IsEquipped() && owner) {
                (owner as ActorHandy).DropItem();
                Unequip();
            }
            if(IsAlive()) {
                Die();
            }
        }
        else {
            if (wasDropped) {
                UpdateDynamiteTrajectory();
                // Saved after the trace so the next frame's ray covers exactly the distance moved
                // since this one.
                oldPos = transform.position;
            }
        }
    }

    
    /// <summary>
    /// Casts a ray along the movement since the last frame, so a fast stick cannot pass through
    /// geometry between frames. Hits on the current or previous holder are skipped. The nearest
    /// remaining hit moves the stick to the contact point and detonates it.
    /// </summary>
    private void UpdateDynamiteTrajectory() {
        Vector3 movement = this.transform.position - oldPos;
        float mag = movement.magnitude;
        RaycastHit[] allRaycast = Physics.RaycastAll(oldPos, movement.normalized, mag, LayerData.DefaultHitableLayers());
        // Starts above any possible hit distance, since RaycastAll only returns hits within mag.
        float smallestDis = mag + mag;
        int closestHit = -1;
        for (int i = 0; i < allRaycast.Length; i++) {
            if(!owner ||  allRaycast[i].collider.gameObject != owner.gameObject) {
                if (!oldOwner || allRaycast[i].collider.gameObject != oldOwner.gameObject) {
                    if (allRaycast[i].distance < smallestDis) {
                        smallestDis = allRaycast[i].distance;
                        closestHit = i;
                    }
                }
            }

        }
        if(closestHit >= 0) {
            RaycastHit hitInfo = allRaycast[closestHit];
            this.transform.position = hitInfo.point;
            if (IsAlive()) {
                Die();
            }
            return;
        }
    }
    
    private void FireNow() {
        // A second press does not restart a fuse that is already burning.
        if (!wireSect.IsLit()) {
            wireSect.LitIt(fuseTime);
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (destroyOnContact) {
            if (collision.rigidbody) {
                if(lastOwner != null && lastOwner.gameObject == collision.rigidbody.gameObject) {
                    return;
                }
            }
            else {
                if(collision.gameObject == lastOwner.gameObject) {
                    return;
                }
            }
            if (IsAlive()) {
                Die();
            }
        }
    }

    /// <summary>
    /// Remembers the thrower so the trajectory trace ignores it, and marks the stick as thrown only
    /// when its fuse burns. All colliders are disabled so the stick does not collide with the
    /// thrower; hits are then found by UpdateDynamiteTrajectory.
    /// </summary>
    private void ThrowIt(bool setAstLit = true) {
        oldOwner = owner;
        if (wireSect.IsLit()) {
            wasDropped = true;
        }
        oldPos = transform.position;

        
        foreach (Collider c in colliders) {
            c.enabled = false;
        }


        var thrower = (owner as ActorHandy);

        // The main player throws from the camera along its view, tilted slightly upward. Example:
        // after one second of holding with a pressed command every frame, throwStrength is 3, so
        // DropCommand receives that direction times 0.45.
        if (thrower.isMainPlayer) {
            this.transform.position = GameCamera.instance.transform.position;
            this.transform.LookAt(GameCamera.instance.transform.position + GameCamera.instance.transform.forward * 8);
            thrower.DropCommand((GameCamera.instance.transform.forward + GameCamera.instance.transform.up * 0.1f) * 0.15f * throwStrength);
        }
        else {
            thrower.DropCommand((transform.forward + (transform.right * 0.2f)) * 0.125f * throwStrength);
        }
        


        foreach (Collider c in colliders) {
            c.enabled = false;
        }
    }

    public override void GetCommandFire(int trigger, bool pressed) {
        if (trigger == 0) {
            trigger1IsOn = pressed;
        }
        // Releasing trigger 0 on a lit fuse throws, and holding it adds 2 per second to
        // throwStrength. The first press only sets the flag, and UpdateZL then lights the fuse.
        if (trigger == 0 && wireSect.IsLit() && !pressed) {
            ThrowIt();
        }
        else if (trigger == 0 && wireSect.IsLit() && pressed) {
            throwStrength += Time.deltaTime * 2;
        }
        // Trigger 1 lights the fuse and throws at once with the current strength.
        if (trigger == 1 && pressed) {
            FireNow();
            ThrowIt(false);
        }
    }
}
