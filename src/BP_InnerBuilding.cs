/*
 * Randomly replaces some tiles of one area with inner-building templates. FillIt visits each tile
 * whose code matches areaCode and, with about a 15% chance, writes a copy of a random template
 * into stageData. It then marks that cell 666 in the code grid, so the cell no longer matches
 * areaCode.
 */
using zl;

public class BP_InnerBuilding : BP_Filler
{
    public StageData[] innerBs;

    public override void FillIt(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode)
    {
        for (int k = 0; k < tilesZ; k++)
        {
            for (int i = 0; i < tilesX; i++)
            {
                // A random value above 0.85 picks roughly 15% of the matching tiles.
                if (from[tilesX * k + i] == areaCode && Utils.Random(0f, 1f) > 0.85f)
                {
                    if (!NearestInner(from, i, k, tilesX, tilesZ))
                    {
                        StageData tile = new StageData();
                        stageData[tilesX * k + i] = tile;
                        // Marks the tile as taken in the code grid that is passed in and shared.
                        from[tilesX * k + i] = 666;
                        tile.childStageData = new System.Collections.Generic.List<StageData>();
                        tile.typeID = 0;
                        tile.spawnRects.Clear();
                        // The template copy is applied last, after the new tile's child list, type
                        // and spawn rects have been reset.
                        stageData[tilesX * k + i].CopyFrom(innerBs[Utils.Random(0, innerBs.Length)]);
                    }
                }
            }
        }
    }

    private bool NearestInner(int[] from, int x, int y, int tilesX, int tilesZ)
    {
        return false;
    }
}
