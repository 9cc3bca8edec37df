/*
 * Scrolls a run of track segments toward negative local z to make the metro appear to move. Awake
 * builds fullTrack as the parts sequence repeated partsLoop times, followed by altTracks1 repeated
 * altPartsLoop times. When a visible segment falls 64 units behind the player, it is hidden and
 * replaced by the next fullTrack entry, placed one full loop length ahead. The index wraps, so the
 * sequence repeats forever.
 */
using UnityEngine;

public class MetroParallax : MonoBehaviour
{
    public float partsLength = 12;
    public float lastPossiblePos = -12;
    public GameObject[] parts;
    public GameObject[] altTracks1;
    public float speed = 12;
    public int partsLoop = 4;
    public int altPartsLoop = 4;

    public GameObject[] fullTrack;
    int index;

    private void Awake()
    {
        // For example, 3 parts with partsLoop 4 and 2 alt tracks with altPartsLoop 4 give 12 + 8 =
        // 20 entries.
        fullTrack = new GameObject[parts.Length * partsLoop + altTracks1.Length * altPartsLoop];

        int cparts = 0;
        for (int i = 0; i < parts.Length * partsLoop; i++)
        {
            fullTrack[i] = parts[cparts];
            cparts++;
            if (cparts >= parts.Length)
            {
                cparts = 0;
            }
        }

        cparts = 0;
        for (int i = 0; i < altTracks1.Length * altPartsLoop; i++)
        {
            fullTrack[i + parts.Length * partsLoop] = altTracks1[cparts];
            cparts++;
            if (cparts >= altTracks1.Length)
            {
                cparts = 0;
            }
        }
    }

    private void Update()
    {
        if (MainPlayer.instance)
        {
            // This is measured in this object's local space. Without a player, the inspector value
            // is kept.
            lastPossiblePos = transform.InverseTransformPoint(
                MainPlayer.instance.transform.position
                ).z - 64;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject go = parts[i];
            Vector3 pos = go.transform.localPosition;
            pos.z -= Time.deltaTime * speed;
            if (pos.z < lastPossiblePos)
            {
                go.SetActive(false);
                // The segment jumps forward by the whole visible run. With 3 parts of length 12,
                // that is 36 units ahead of where it was.
                pos.z += parts.Length * partsLength;
                go = fullTrack[index];
                // parts holds the currently visible objects, so the slot is rebound to the
                // incoming segment, which then takes the carried-over position.
                parts[i] = go;
                go.SetActive(true);
                index++;
                if (index >= fullTrack.Length)
                {
                    index = 0;
                }
            }
            go.transform.localPosition = pos;
        }



    }
}
