/*
 * Waits for a breakable door to be destroyed. It then spawns a burst of paper effects and shows
 * the paper pile object. For one second after that it keeps spawning papers while easing the pile
 * toward a second marker.
 */
using UnityEngine;

public class BankFullroomSystem : MonoBehaviour
{
    public JustBreakable door;
    bool broken = false;

    public GameObject[] papermess;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// After the break, papers spawn every 0.1 s until this second runs out, which gives about ten
    /// more.
    /// </summary>
    float spawnTimeLeft = 1f;
    float nextPaperTimer = 0.1f;

    // Update is called once per frame
    void Update()
    {
        
        if (broken == false)
        {
            // A destroyed door reference also counts as broken; ScatterPapers sets broken, so the
            // burst happens once.
            if (!door || door.isAlive == false)
            {
                ScatterPapers();
            }
        } else
        {
            // Lerp with Time.deltaTime covers a fraction of the remaining distance each frame, so
            // the pile slows as it nears papermess[1].
            papermess[0].transform.position = Vector3.Lerp(papermess[0].transform.position, papermess[1].transform.position, Time.deltaTime);

            if ( spawnTimeLeft > 0)
            {
                spawnTimeLeft -= Time.deltaTime;
                nextPaperTimer -= Time.deltaTime;
                if (nextPaperTimer < 0)
                {
                    PoolManager.CreateElementalAt(papermess[0].transform.position + Vector3.up, PoolManager.ElementType.PaperXXX, false);
                    nextPaperTimer = 0.1f;
                }
            }

        }
    }

    private void ScatterPapers()
    {
        // 32 paper effects are spawned in one frame.
        for(int i=0;i<8*4;i++)
        {
            PoolManager.CreateElementalAt(papermess[0].transform.position + Vector3.up, PoolManager.ElementType.PaperXXX, false);
        }

        papermess[0].SetActive(true);
        broken = true;
    }
}
