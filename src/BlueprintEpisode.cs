/*
 * Builds an episode by shuffling its stage blueprints, appending the boss stage last, and
 * concatenating each stage's StageData into one array laid out along z.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

[System.Serializable]
public class BlueprintEpisode : Blueprint
{
    public List<Blueprint> stages;
    public Blueprint bossStage;
    List<Blueprint> sortedStages = new List<Blueprint>();

    public override StageData[] Build(float money = 0f, int level = 0)
    {
        sortedStages.Clear();
        List<Blueprint> toSort = new List<Blueprint>(stages);
        while (toSort.Count > 0)
        {
            int index = Utils.Random(0, toSort.Count);
            sortedStages.Add(toSort[index]);
            toSort.RemoveAt(index);
        }
        sortedStages.Add(bossStage);

        // The level argument is ignored; each stage gets its position in the shuffled order, boss
        // included.
        level = 0;
        StageData[] returned = sortedStages[0].Build(money, level);
        // Entries form rows of three; for example, 12 entries from the first stage give 4 rows, so
        // the next stage's non-null entries shift forward by 4 tile sizes.
        int rowsPlaced = returned.Length / 3;
        for (int i = 1; i < sortedStages.Count; i++)
        {
            level++;
            StageData[] others = sortedStages[i].Build(money, level);
            StageData[] merged = new StageData[returned.Length + others.Length];
            for (int j = 0; j < returned.Length; j++)
            {
                merged[j] = returned[j];
            }
            for (int j = 0; j < others.Length; j++)
            {
                merged[returned.Length + j] = others[j];
                if (others[j] != null)
                {
                    others[j].AddToInitialPos(new Vector3(0f, 0f, rowsPlaced * StageMotherSystem.tileSize));
                }
            }
            returned = merged;
            rowsPlaced = returned.Length / 3;
        }

        return returned;
    }
}
