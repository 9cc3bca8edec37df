/*
 * Spawns an on-screen marker pointing to where the player was hit. ShowDamageDirection is static
 * and reads the instance that Awake registers, so Awake must have run first. It clones
 * indicatorRef under the same parent, sets the clone's angle and flags damage on the HUD.
 */
using UnityEngine;

public class ScreenDamageIndicator : MonoBehaviour
{
    public static ScreenDamageIndicator instance;
    public GameObject indicatorRef;

	void Awake () {
		instance = this;
	}

	void Update () {
		
	}

    internal static void ShowDamageDirection(float dmg, Vector3 contactPoint, ActorPlayerStub player, Actor attacker) {

        Vector3 targetToShow = contactPoint - player.transform.position;
		Vector3 player_forward = player.transform.forward;
		targetToShow.y = 0;
		targetToShow.Normalize ();

		
		float f_angle = -Vector3.Dot (player_forward , targetToShow);
		float f_rightDirVal = Vector3.Dot(player.transform.right, targetToShow);
		
		// Turns the flattened hit direction into an angle using two dot products. A hit from the
		// right gives 0, from behind 90 and from ahead -90; a hit from the left gives 180 through
		// the branch below.
		float indicatorAngle = f_angle * 90f;
		
		if(f_rightDirVal < 0)
			indicatorAngle = (f_angle*-90)+180;

		GameObject indicator = GameObject.Instantiate(instance.indicatorRef);
		
		indicator.transform.SetParent(instance.indicatorRef.transform.parent, false);
        indicator.GetComponent<DamageScreenIndicator>().SetAngle(indicatorAngle);
		indicator.SetActive(true);
		
		CatHud.FlagDamage();
    }
}
