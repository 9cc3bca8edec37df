/*
 * Lets the holder throw an object through DropCommand. A trigger-0 press first arms the throw via
 * UpdateZL, and the next trigger-0 press throws it; a trigger-1 press throws at once.
 */
using UnityEngine;

public class PK_Throwable : PickupBase {
    private bool trigger1IsOn;
    /// <summary>
    /// Stays at 1 in this class, so the throw vector scales only with throwStrength.
    /// </summary>
    private float gatheredStrength = 1;
    public float throwStrength = 1;
    private bool markToDrop;

    public override void UpdateZL() {
        base.UpdateZL();
        IsEquipped();
        UpdateWeapon();
        trigger1IsOn = false;
    }

    private void UpdateWeapon() {
        if (trigger1IsOn) {
            FireNow();
        }
    }

    private void FireNow() {
        markToDrop = true;
    }

    private void ThrowIt(bool setAstLit = true) {
        var aw = (owner as ActorHandy);
        // The main player throws from the camera along its view, tilted up by 0.1 and scaled by
        // 0.25. Other holders throw along the object's forward with a slight rightward bias,
        // scaled by 0.125.
        if (aw.isMainPlayer) {
            this.transform.position = GameCamera.instance.transform.position;

            this.transform.LookAt(GameCamera.instance.transform.position + GameCamera.instance.transform.forward * 8);
            aw.DropCommand((GameCamera.instance.transform.forward + GameCamera.instance.transform.up * 0.1f) * 0.25f * gatheredStrength * throwStrength);
        }
        else {
            aw.DropCommand((transform.forward + (transform.right * 0.2f)) * 0.125f * gatheredStrength * throwStrength);
        }
        markToDrop = false;
    }

    public override void GetCommandFire(int trigger, bool pressed) {
        if (trigger == 0) {
            trigger1IsOn = pressed;
        }
        if (trigger == 0 && markToDrop && pressed) {
            ThrowIt(true);
        }
        if (trigger == 1 && pressed) {
            ThrowIt(false);
        }
    }
}
