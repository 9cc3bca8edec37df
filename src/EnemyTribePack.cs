/*
 * Picks enemies for a money budget. It keeps only the pool Actors whose value fits the whole
 * starting budget, then instantiates random picks from them. Each pick's value is subtracted, and
 * picking stops once the money is spent or four enemies exist.
 */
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
        // An empty list is returned when no pool entry is affordable.
        if (availables.Count <= 0) return list;
        while (money>0 && list.Count<4)
        { 
            Actor soldier = GetSoldierAroundThisValue(oneV, availables);
            // The budget can go negative on the last pick, because availables was filtered once
            // against the starting money. For example, money 100 and two picks worth 60 each leave
            // -20.
            money -= soldier.value;
            list.Add(Instantiate(soldier.gameObject));
            if (money <= 0 || list.Count>9)
            {
                return list;
            }
        }
        return list;
    }

    List<Actor> FillAvailables(float money)
    {
        List<Actor> list = new List<Actor>();
        foreach (Actor item in pool)
        {
            if(item.value<=money)
            {
                list.Add(item);
            }
        }
        return list;
    }

    Actor GetSoldierAroundThisValue(float oneV, List<Actor> availables)
    {
        int index = zl.Utils.Random(0, availables.Count);
        return availables[index];
    }
}
