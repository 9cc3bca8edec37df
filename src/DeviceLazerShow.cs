/*
 * Drives a laser show made of several copies of one ray object. Start clones the reference ray
 * under the same parent and gives each copy a staggered timer. Every frame, each timer advances
 * and wraps once per second. On each wrap the ray is re-aimed with random jitter. The timer's
 * position within the cycle sets how long the ray is along its local Z axis.
 */
using UnityEngine;
using zl;

public class DeviceLazerShow : MonoBehaviour
{
    private GameObject[] rays;

    public int numRays = 5;

    public GameObject rayReference;

    private float[] timers;

    public float varDir = 3f;

    public float rayScaling = 2f;

    private void Start()
    {
        // Slot 0 reuses the reference itself, so only numRays - 1 clones are created.
        rays = new GameObject[numRays];
        timers = new float[numRays];
        rays[0] = rayReference;
        // Staggers the start phases evenly; with numRays = 5 the timers start at 0, 0.2, 0.4, 0.6
        // and 0.8.
        float step = 1f / numRays;
        for (int i = 1; i < numRays; i++)
        {
            GameObject clone = Object.Instantiate(rayReference, rayReference.transform.position, rayReference.transform.rotation, rayReference.transform.parent);
            rays[i] = clone;
            timers[i] = i * step;
        }
    }

    private void Update()
    {
        for (int i = 0; i < numRays; i++)
        {
            timers[i] += Time.deltaTime;
            if (timers[i] > 1f)
            {
                timers[i] -= 1f;
                // Re-aims roughly 32 units along this object's right axis, offset by a random
                // vector of up to varDir per axis.
                rays[i].transform.LookAt(rays[i].transform.position + base.transform.right * 32f + Utils.RandomVec3(varDir, varDir, varDir));
            }
            float scale = 0f;
            // Length profile within one cycle: 0 below 0.25, ramping to 0.4 at 0.35, about 0.83 to
            // 0.81 through the middle, then falling from 1 to 0 after 0.85.
            if (!(timers[i] < 0.25f))
            {
                if (timers[i] < 0.35f)
                {
                    scale = (timers[i] - 0.25f) / 0.25f;
                }
                else if (timers[i] > 0.85f)
                {
                    scale = 1f - (timers[i] - 0.85f) / 0.15f;
                }
                else
                {
                    scale = 0.85f - timers[i] * 0.05f;
                }
            }
            Vector3 localScale = rays[i].transform.localScale;
            localScale.z = scale * rayScaling;
            rays[i].transform.localScale = localScale;
        }
    }
}
