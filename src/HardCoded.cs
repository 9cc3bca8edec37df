/*
 * Builds a level from a hand-made grid: entry x of line z becomes cell x of row z. Each entry is
 * copied into a new StageData, registered with its prefab's SelfCleaningStageData when there is
 * one, and placed on the same layout as the generated blocks.
 */
using UnityEngine;

public class BlueprintHardCoded : Blueprint
{
    public HC_Line[] lines;

    public override StageData[] Build(float money, int level)
    {
        float tileSize = StageMotherSystem.tileSize;

        // The width comes from the first line, so every other line must be at least that long.
        int width = lines[0].line.Length;
        int depth = lines.Length;

        StageData[] result = new StageData[width * depth];

        // Integer division comes first: width 3 gives 3/2 = 1, so startX = -tileSize.
        float startX = width / 2 * -tileSize;
        float startY = 0;
        float startZ = 0;

        for (int z = 0; z < depth; z++)
        {
            for (int x = 0; x < width; x++)
            {
                var entry = lines[z].line[x];

                result[width * z + x] = new StageData();
                result[width * z + x].father = StageMotherSystem.mainStageData;
                result[width * z + x].CopyFrom(entry);

                if (result[width * z + x].prefabLink != null)
                {
                    var ssc = result[width * z + x].prefabLink.GetComponent<SelfCleaningStageData>();

                    if (ssc)
                        ssc.AddItsSpawnPosses(result[width * z + x]);
                }

                result[width * z + x].typeID = 0;
                result[width * z + x].GetCoords(x, z);
                // Only column 0 is flagged isRight.
                result[width * z + x].isRight = (x == 0);
                result[width * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));
            }
        }

        return result;

    }

}

[System.Serializable]
public class HC_Line
{
    public StageData[] line;
}
