/*
 * Draws a hanging wire between wire points kept in a shared static list. A point links to the
 * first nearby point that faces away from it. It then fills its LineRenderer with a five-point
 * sagging curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlleyWireSystem : MonoBehaviour {

	public static List<AlleyWireSystem> wires = new List<AlleyWireSystem>();
	private AlleyWireSystem other;
	private LineRenderer lr;
    private void OnEnable() {
        wires.Add(this);
	}
    private void Start() {
        CheckWires();
    }

    private void CheckWires() {

        // Counts the entries examined from the end of the list, so at most the eight most recently
        // added wires are tested.
        int wiresLeft = 8;
        // a wire starts if close to another and not facing the same direction
        for (int i = wires.Count - 1; i >= 0; i--) {
            wiresLeft--;
            if (wiresLeft < 0) {
                return;
            }
            if (wires[i] != this && WireCheck(this, wires[i])) {
                return;
            }
        }
    }
    private bool WireCheck(AlleyWireSystem w1, AlleyWireSystem w2) {
        if (Vector3.Distance(w1.transform.position, w2.transform.position) < 22f) {
            // A negative dot product means the two forward directions are more than 90 degrees
            // apart.
            if (Vector3.Dot(w1.transform.forward, w2.transform.forward) < 0) {
                ConnectWires(w1, w2);
                return true;
            }
        }
        return false;
    }

    private void ConnectWires(AlleyWireSystem w1, AlleyWireSystem w2) {
        other = w2;
        lr = GetComponent<LineRenderer>();
        lr.useWorldSpace = true;

        Vector3 dirDelta = w2.transform.position - w1.transform.position;
        float dist = dirDelta.magnitude;
        dirDelta.Normalize();
        lr.SetPosition(0, w1.transform.position);

        // The quarter points sag one unit and the point just past the middle sags 1.5, so the
        // LineRenderer needs at least five positions.
        Vector3 posPos = Vector3.Lerp(w1.transform.position, w2.transform.position, 0.25f) - Vector3.up;
        lr.SetPosition(1, posPos);

        posPos = Vector3.Lerp(w1.transform.position, w2.transform.position, 0.51f) - Vector3.up * 1.5f;
        lr.SetPosition(2, posPos);

        posPos = Vector3.Lerp(w1.transform.position, w2.transform.position, 0.75f) - Vector3.up;
        lr.SetPosition(3, posPos);

        lr.SetPosition(4, w2.transform.position);



    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDisable()
    {
        wires.Remove(this);
    }
}
