/*
 * Lets a held disc be inserted into a nearby Set_DVD and then hosts the program that plays on a
 * connected TV. GetCommandFire latches a trigger-0 press, and UpdateZL uses it for the main player
 * by calling CheckDvdPlacement. That method picks the reachable player closest to screen centre,
 * drops the disc and hands it to that player's GetDisc. InitProgram and ExitProgram manage the
 * single instantiated program, which is parented to the disc and also destroyed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class PK_DvdDisc : PickupBase {
    private bool trigger1IsOn;
    private GameObject installedProgram;
    public GameObject programToInstall;
    public GameObject programToInstallAltToMature;

    public override void GetCommandFire(int trigger, bool pressed) {
        if (trigger == 0) {
            trigger1IsOn = pressed;
        }
    }

    public override void UpdateZL() {
        base.UpdateZL();
        IsEquipped();
        if (owner && owner.isMainPlayer) {
            if (trigger1IsOn) {
                CheckDvdPlacement();
            }
        }
        // Cleared every update, so a placement attempt happens only on updates that follow a
        // pressed trigger-0 command.
        trigger1IsOn = false;
    }

    private void CheckDvdPlacement() {
        // Only colliders on the default layer within 5 units are gathered. A Set_DVD is found
        // through the collider's attached rigidbody, so colliders without one are skipped.
        Collider[] overlapSphere = Physics.OverlapSphere(transform.position, 5, 1 << LayerData.DEFAULT);
        List<Set_DVD> dvdFound = new List<Set_DVD>();
        Set_DVD possibleOption = null;
        // Serves first as the acceptance threshold and then as the best score so far. A candidate
        // must score below 0.35, and each later candidate must beat the current best.
        float rating = 0.35f;
        for(int i = 0; i < overlapSphere.Length; i++) {
            Set_DVD set = null;
            if (overlapSphere[i].attachedRigidbody) {
                set = overlapSphere[i].attachedRigidbody.GetComponent<Set_DVD>();
            }
            if (set) {
                dvdFound.Add(set);
            }
        }

        int found = 0;
        float minDis = 2f;
        for(int i = 0; i < dvdFound.Count; i++) {
            Set_DVD set = dvdFound[i];
            // A cheap range test runs first, then the exact 2D distance, so sets beyond 2 units
            // are ignored. Example: sets scoring 0.3 and 0.1 resolve to the 0.1 one, in either
            // order.
            if(set != null && zl.Utils.LazyDistanceCheck(transform.position, set.transform.position, minDis)) {
                if(zl.Utils.Dis2d(transform.position, set.transform.position) < minDis) {
                    float offCenter = GameCamera.instance.GetScreenPos(set.transform.position);
                    if(offCenter < rating) {
                        possibleOption = set;
                        found++;
                        rating = offCenter;
                    }
                }
            }
        }

        // found counts improvements, so any value above zero means possibleOption holds a set.
        if(found > 0) {
            (owner as ActorHandy).DropCommand((transform.forward + (transform.right * 0.2f)) * 0.125f);
            possibleOption.GetDisc(this);
        }
        else {
            FPS_GenericConsole.ShowMessage("NO DVD DEVICE FOUND");
        }
    }

    internal void SetPickupable(bool v) {
        GetComponent<Rigidbody>().isKinematic = !v;
        foreach(Collider c in colliders) {
            c.enabled = v;
        }
    }

    internal void InitProgram(Set_TV connectedTvSet) {
        if(!connectedTvSet || connectedTvSet.isBroken()) {
            return;
        }
        if(installedProgram) {
            Destroy(installedProgram.gameObject);
        }

        GameObject program;
        // The alternative program is used for every rating other than Mature, and only when one is
        // assigned; otherwise programToInstall is used.
        if(MainCore.GetRating() != MainCore.Rating.Mature && programToInstallAltToMature) {
            program = Instantiate(programToInstallAltToMature);
        }
        else {
            program = Instantiate(programToInstall);
        }

        program.transform.position = connectedTvSet.transform.position;
        // As a child of the disc, the program is destroyed along with the disc.
        program.transform.parent = transform;
        program.GetComponent<DvdProgram_AnimatorVideo>().AddTv(connectedTvSet);
        installedProgram = program;
    }

    internal void ExitProgram() {
        if(installedProgram) {
            Destroy(installedProgram.gameObject);
        }
    }

    void OnDestroy() {
        if (installedProgram) {
            Destroy(installedProgram.gameObject);
        }
    }
}
