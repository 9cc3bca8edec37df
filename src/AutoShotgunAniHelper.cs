/*
 * Animates a shotgun's shell belt to match the weapon's ammo. The belt slot transforms act as
 * positions, and a hidden copy of the first slot is the template for spawned shells. Each shot
 * removes the front shell and rolls the rest forward.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoShotgunAniHelper : AniHelper {

	public PickupRifle weapon;
	public Transform[] shellsOnBelt;
	private List<GameObject> shells = new List<GameObject>();
	private GameObject shell;
	private bool shadowsEnabled = true;
	public MeshColorHelper meshColorHelper;

	public float rollSpeed = 2;

    private void Awake() {

		if (shellsOnBelt.Length != 0) {
			// The clone keeps the first slot's parent, so spawned copies share the belt's local
			// space; the original slots stay hidden and serve only as markers.
			shell = Instantiate(shellsOnBelt[0].gameObject);
			if (meshColorHelper) meshColorHelper.ChangeGO(shell, shadowsEnabled);
			shell.transform.SetParent(shellsOnBelt[0].transform.parent, false);
			shell.SetActive(false);
			foreach (Transform t in shellsOnBelt) {
				t.gameObject.SetActive(false);
			}
		}

		if (meshColorHelper) {
			meshColorHelper.OnEnableShadows += OnEnableShadows;
		}
    }

    private void OnEnableShadows(bool playerEquipped = false) {
		shadowsEnabled = playerEquipped;

		foreach (GameObject go in shells) {
			if (meshColorHelper) meshColorHelper.ChangeGO(go, playerEquipped);
		}
	}

    public override void TriggerAnimation() {
        if (shells.Count > 0) {
			Destroy(shells[0]);
			shells.RemoveAt(0);
        }
		// Restarting ratio at 0 makes every remaining shell slide one slot forward; with rollSpeed
		// 2 the roll takes half a second.
		ratio = 0;
    }
	private float ratio = 0;
	private int desiredAmmo;
    private void Update() {
		for (int i = 0; i < shells.Count; i++) {
			// Shell i moves from slot i+1 toward slot i, which is why at most shellsOnBelt.Length
			// - 1 shells may exist.
			shells[i].transform.position = Vector3.Lerp(shellsOnBelt[i + 1].position, shellsOnBelt[i].position, ratio);
		}
		cannons.transform.rotation = Quaternion.Lerp(cannonRots[0].rotation, cannonRots[1].rotation, ratio);
		ratio += Time.deltaTime * rollSpeed;

		ratio = Mathf.Clamp01(ratio);

		desiredAmmo = weapon.GetCurrentAmmo();

		if (useLeftHand) {
			// Below 18 rounds the hand eases toward the second pose at rate 4; otherwise it
			// returns to the first pose at rate 12.
			if (desiredAmmo < 18) {
				leftHand.transform.localPosition = Vector3.Lerp(leftHand.transform.localPosition, leftHandPos[1].localPosition, Time.deltaTime * 4f);
			} else {
				leftHand.transform.localPosition = Vector3.Lerp(leftHand.transform.localPosition, leftHandPos[0].localPosition, Time.deltaTime * 12f);
			}
		}

		// At most one shell is added per frame, while any extra shells are all removed at once
		// from the back.
		if (shells.Count < desiredAmmo && shells.Count < shellsOnBelt.Length - 1) {
			GameObject newGo = Instantiate(shell.gameObject);
			if (meshColorHelper) {
				meshColorHelper.ChangeGO(newGo, shadowsEnabled);
			}
			newGo.transform.SetParent(shell.gameObject.transform.parent, false);
			newGo.SetActive(true);
			shells.Add(newGo);
		}

		if (shells.Count > desiredAmmo) {
			while (shells.Count > desiredAmmo) {
				Destroy(shells[shells.Count - 1].gameObject);
				shells.RemoveAt(shells.Count - 1);
			}
		}
	}

	// for handle
	public GameObject cannons;
	public Transform[] cannonRots;
	public Transform leftHand;
	public bool useLeftHand;
	public Transform[] leftHandPos;
}
