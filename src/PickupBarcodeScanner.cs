/*
 * Turns a rifle pickup into a scanner. Firing casts a 4-unit ray from the first muzzle and shows
 * the name and a price of the first Actor hit, or a not-registered message. The text is cleared on
 * start.
 */
using UnityEngine;
using TMPro;
public class PickupBarcodeScanner : PickupRifle
{
    public TextMeshPro textfield;


    public override void StartZL() {
        base.StartZL();
        textfield.text = "";
    }

    public override void FireNow() {
        Vector3 pos = muzzleTransform[0].transform.position;
        RaycastHit[] hits;
        Vector3 calculatedDirection = this.transform.forward;
        // An active rotation override from the base rifle replaces the scanner's own forward.
        if (targetFramesLifetime > 0) {
            calculatedDirection = rotationOverride * Vector3.forward;
        }
        Debug.DrawLine(pos, pos + calculatedDirection * 5, Color.red, 1);
        hits = Physics.RaycastAll(pos, calculatedDirection, 4, LayerData.LayersToIgnoreGeneral());
        
        if (audioSource) {
            audioSource.Play();
        }

        for(int i = 0; i < hits.Length; i++) {
            // Hits on the holder's rigidbody and on the scanner's own rigidbody are skipped.
            if (hits[i].rigidbody && hits[i].rigidbody == owner.rigid) {

            }
            else if (hits[i].rigidbody == rigid) {

            }
            else {
                Actor potentialActor = null;
                // With a rigidbody, the Actor is looked up on the transform the hit reports;
                // otherwise it is looked up on the collider's own GameObject.
                if (hits[i].rigidbody) {
                    potentialActor = hits[i].transform.GetComponent<Actor>();
                }
                else {
                    potentialActor = hits[i].collider.gameObject.GetComponent<Actor>();
                }
                if (potentialActor) {
                    string txt = StringMap.getText(potentialActor.GetID()) + "\n$";
                    // The price is value minus one followed by .99, and anything below 1 shows as
                    // 0.99. Example: value 5 gives $4.99.
                    if(potentialActor.value < 1) {
                        txt += "0.99";
                    }
                    else {
                        txt += (potentialActor.value - 1).ToString() + ".99";
                    }
                    textfield.text = txt;
                    // Stops at the first Actor in the array order that RaycastAll returns.
                    return;
                }
            }
        }

        textfield.text = "PRODUCT NOT REGISTERED";
    }

}
