using System.Collections.Generic;
using UnityEngine;

public class EnemyTribePack : MonoBehaviour
{
    public Actor[] pool;
    public int preferableCount = 3;
    public List<GameObject> GetEnemies(float money)
    {
        List<GameObject> list = new List<GameObject>();
        float oneV = money/ preferableCount;
        List<Actor> availables = FillAvailables(money);
        if (availables.Count <= 0) return list;
        while (money>0 && list.Count<4)
        { 
            Actor t = GetSoldierAroundThisValue(oneV, availables);
            money -= t.value;
            list.Add(Instantiate(t.gameObject));
            if (money <= 0 || list.Count>9)
            {
                return list;
            }
        }
        return list;
    }

    List<Actor> FillAvailables(float oneV)
    {
        List<Actor> list = new List<Actor>();
        foreach (Actor item in pool)
        {
            if(item.value<=oneV)
            {
                list.Add(item);
            }
        }
        return list;
    }

    Actor GetSoldierAroundThisValue(float oneV, List<Actor> availables)
    {
        int u = zl.Utils.Random(0, availables.Count);
        return availables[u];
    }
}
