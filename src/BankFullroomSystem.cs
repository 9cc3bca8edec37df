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

    float timerr = 1f;
    float timerda = 0.1f;

    // Update is called once per frame
    void Update()
    {
        
        if (broken == false)
        {
            if (!door || door.isAlive == false)
            {
                Fuckup();
            }
        } else
        {
            papermess[0].transform.position = Vector3.Lerp(papermess[0].transform.position, papermess[1].transform.position, Time.deltaTime);

            if ( timerr > 0)
            {
                timerr -= Time.deltaTime;
                timerda -= Time.deltaTime;
                if (timerda < 0)
                {
                    PoolManager.CreateElementalAt(papermess[0].transform.position + Vector3.up, PoolManager.ElementType.PaperXXX, false);
                    timerda = 0.1f;
                }
            }

        }
    }

    private void Fuckup()
    {
        for(int i=0;i<8*4;i++)
        {
            PoolManager.CreateElementalAt(papermess[0].transform.position + Vector3.up, PoolManager.ElementType.PaperXXX, false);
        }

        papermess[0].SetActive(true);
        broken = true;
    }
}
