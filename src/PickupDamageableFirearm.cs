/*
 * A rifle pickup that wears down when the main player fires it and breaks permanently when its
 * health reaches zero.
 */
using UnityEngine;

public class PickupDamageableFirearm : PickupRifle
{
    public float weaponHealth = 20;
    
    public GameObject[] partsToHideAfterExplosion;
    public GameObject[] partsToEnableAfterExplosion;
    
    public AniHelper[] afterDestructionAnis;

    public Sprite brokeIcon;

    public override void FireNow() {
        if (weaponHealth > 0) {
            if (owner && owner.isMainPlayer) {
                // Each main-player shot costs a random 1 to 2.5 health, and the shot that reaches
                // zero explodes the weapon instead of firing. The default 20 health therefore
                // breaks between the 8th and 20th shot; other holders cause no wear.
                weaponHealth -= zl.Utils.Random(1f,2.5f);
                if(weaponHealth <= 0) {
                    ExplodeWeapon();
                    return;
                }
            }
            base.FireNow();
        }
        else {
            // A broken weapon never fires again; each attempt only replays the after-destruction
            // animations.
            foreach(AniHelper aniHelper in afterDestructionAnis) {
                aniHelper.TriggerAnimation();
            }
        }
    }

    private void ExplodeWeapon() {
        GameCamera.instance.InitScreenShake(1);
        // Swapping the icon and refreshing the main player's inventory HUD makes the broken state
        // visible there.
        icon = brokeIcon;
        foreach(GameObject ob in partsToHideAfterExplosion) {
            ob.SetActive(false);
        }
        foreach(GameObject ob in partsToEnableAfterExplosion) {
            ob.SetActive(true);
        }
        if (owner && owner.isMainPlayer) {
            MainPlayer.instance.SetRefreshInventoryHud();
        }
    }
}
