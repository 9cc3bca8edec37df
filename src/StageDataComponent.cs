/*
 * Turns inspector stage settings into a StageData. Build copies the spawn rects and can jitter the
 * object's position once per call. The gizmos draw the jitter box and the labelled spawn rects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageDataComponent : MonoBehaviour
{
    public int typeID = -1;
    public List<BoundsCoord> spawnRects = new List<BoundsCoord>();
    public StageData[] typesAvailable;
    private bool randomPosAtStart = false;
    public Vector3 randomPosRange = Vector3.zero;
    public bool debugMe = false;
    internal bool dumbValid = false;

    internal virtual StageData Build()
    {
        StageData sd = new StageData();
        sd.typesAvailable = typesAvailable;
        sd.transformRef = this.transform;

        for (int i = 0; i < spawnRects.Count; i++)
        {
            // Copies each rect so the StageData can change them without touching the component.
            sd.spawnRects.Add(spawnRects[i].GetCopy());
        }

        if (typesAvailable == null || typesAvailable.Length == 0)
        {
            // The object itself is referenced only when there are no sub-types to choose from.
            sd.gameObject = this.gameObject;
        }

        if (randomPosRange.x != 0 || randomPosRange.y != 0 || randomPosRange.z != 0)
        {
            randomPosAtStart = true;
            // The offset comes from zl.Utils.RandomVec3 with half of each range component. It is
            // added to the current position, so repeated Build calls add up.
            transform.position = transform.position + zl.Utils.RandomVec3(randomPosRange.x * 0.5f, randomPosRange.y * 0.5f, randomPosRange.z * 0.5f);
        }

        return sd;
    }

	private void OnDrawGizmos()
	{
        if (randomPosRange.x != 0 || randomPosRange.y != 0 || randomPosRange.z != 0)
        {
            Gizmos.color = Color.cyan;
            // The cyan box has the full size of randomPosRange, centred on the object.
            Gizmos.DrawWireCube(transform.position, randomPosRange);
        }

        for (int i = 0; i < spawnRects.Count; i++)
        {
            Color c = Color.yellow;
            c.a = 0.75f;
            Gizmos.color = c;
            Vector3 pos = transform.position + spawnRects[i].getPos();
            Gizmos.DrawWireCube(pos + Vector3.up * 0.5f, new Vector3(spawnRects[i].bounds.x, 0.25f, spawnRects[i].bounds.z));
            Gizmos.DrawLine(transform.position, pos);

            if (transform.parent != null)
            {
                // Labels are cyan when dumbValid is set and yellow otherwise.
                if (dumbValid) { zl.Utils.DrawString("i" + i.ToString() + " len:" + spawnRects.Count + "", pos, Color.cyan); }
                else { zl.Utils.DrawString("i" + i.ToString() + " len:" + spawnRects.Count + "", pos, Color.yellow); }
            }
            else
            {
                // An object without a parent is labelled in red with its name.
                zl.Utils.DrawString("s" + this.name, pos, Color.red);
            }
        }
    }
}
