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
        int zlenght = lines[0].line.Length;
        int max = lines.Length;

        StageData[] result = new StageData[zlenght * max];

        // Integer division comes first: width 3 gives 3/2 = 1, so startX = -tileSize.
        float startX = zlenght / 2 * -tileSize;
        float startY = 0;
        float startZ = 0;

        for (int z = 0; z < max; z++)
        {
            for (int x = 0; x < zlenght; x++)
            {
                var gg = lines[z].line[x];

                result[zlenght * z + x] = new StageData();
                result[zlenght * z + x].father = StageMotherSystem.mainStageData;
                result[zlenght * z + x].CopyFrom(gg);

                if (result[zlenght * z + x].prefabLink != null)
                {
                    var ssc = result[zlenght * z + x].prefabLink.GetComponent<SelfCleaningStageData>();

                    if (ssc)
                        ssc.AddItsSpawnPosses(result[zlenght * z + x]);
                }

                int typeId = 0;

                result[zlenght * z + x].typeID = typeId;
                result[zlenght * z + x].GetCoords(x, z);
                // Only column 0 is flagged isRight.
                result[zlenght * z + x].isRight = (x == 0);
                result[zlenght * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));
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
