/*
 * Chains blueprints along z: the city blueprint's cells come first, then each block's cells are
 * appended and shifted forward by the rows already placed. The row count is taken as array length
 * / 3, so every part is assumed three columns wide; a 48-cell city, for example, puts the first
 * block 16 tiles further along z.
 */
using UnityEngine;

public class BlueprintDistrict : Blueprint
{
    public Blueprint cityBlueprint;
    public Blueprint[] blocks;

    public override StageData[] Build(float money = 0, int level = 0)
    {
        StageData[] cells = cityBlueprint.Build(money, level);

        int rowsPlaced = cells.Length / 3;

        for (int i = 0; i < this.blocks.Length; i++)
        {
            StageData[] add = blocks[i].Build(money, level);
            int max = cells.Length + add.Length;

            StageData[] result = new StageData[max];

            for (int j = 0; j < cells.Length; j++)
            {
                result[j] = cells[j];
            }

            for (int j = 0; j < add.Length; j++)
            {
                result[cells.Length + j] = add[j];

                if (add[j] != null)
                {
                    add[j].AddToInitialPos(new Vector3(0, 0, rowsPlaced * StageMotherSystem.tileSize));
                }
            }

            rowsPlaced = result.Length / 3;

            cells = result;
        }

        return cells;
    }

}
