/*
 * Places fence pieces along the left and right edges of a city-block grid where the edge changes
 * between building and alley. FillIt scans the rows in order and keeps each edge's last state in
 * fstateL and fstateR, starting at -1 for alley. This way a fence goes in at each change, not on
 * every tile. CreateFence attaches a copy of a random fence template as a child of that tile's
 * stage data, then turns and offsets it by side.
 */
using UnityEngine;
using zl;

public class BP_AlleyFences : BP_Filler
{
    public StageData[] innerBs;
    /// <summary>
    /// These are kept between calls, so a second FillIt on the same instance starts from the edge
    /// state the first one left.
    /// </summary>
    private int fstateL = -1;
    private int fstateR = -1;
    public StageData[] fencesAvailable;

    public override void FillIt(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode)
    {
        for (int k = 0; k < tilesZ; k++)
        {
            for (int i = 0; i < tilesX; i++)
            {
                // Cells are stored row by row, as tilesX * row + column: with tilesX=5, row 2 and
                // column 4 give index 14.
                if (from[tilesX * k + i] == BlueprintCityBlock.CODE_BUILDING)
                {
                    // Building
                    if (i == 0)
                    {
                        if (fstateL < 0)
                        {
                            CreateFence(stageData, tilesX, tilesZ, areaCode, i, k, new Vector3(6, 0, 5.75f));
                            fstateL = 1; // Positive Building state
                        }
                    }
                    else if (i >= tilesX - 1)
                    {
                        if (fstateR < 0)
                        {
                            CreateFence(stageData, tilesX, tilesZ, areaCode, i, k, new Vector3(-6, 0, 5.75f));
                            fstateR = 1; // Positive Building state
                        }
                    }
                }
                else // Alley
                {
                    // With a single column only the left edge is handled, because the i == 0 test
                    // comes first.
                    if (i == 0)
                    {
                        if (fstateL > 0)
                        {
                            CreateFence(stageData, tilesX, tilesZ, areaCode, i, k, new Vector3(-6, 0, -6.25f));
                            fstateL = -1; // Negative Building state
                        }
                    }
                    else if (i >= tilesX - 1)
                    {
                        if (fstateR > 0)
                        {
                            CreateFence(stageData, tilesX, tilesZ, areaCode, i, k, new Vector3(-6, 0, 6.25f));
                            fstateR = -1; // Negative Building state
                        }
                    }
                }

            }
        }
    }

    private void CreateFence(StageData[] stageData, int tilesX, int tilesZ, int areaCode, int x, int y, Vector3 localPos)
    {
        StageData parent = stageData[tilesX * y + x];
        StageData son = new StageData();
        // Uses a copy, so the shared template stays unchanged.
        son.CopyFrom(fencesAvailable[Utils.Random(0, fencesAvailable.Length)]);
        son.typeID = 0;

        if (parent.childStageData == null)
            parent.childStageData = new System.Collections.Generic.List<StageData>();
        parent.AddChild(son);

        // Left-edge fences are turned 180 degrees and use localPos as given. Right-edge fences use
        // it negated, so (-6,0,5.75) becomes (6,0,-5.75).
        if (x == 0)
        {
            son.SetRot(180);
            son.AddLocalPosCoords(localPos);
        }
        else
        {
            son.AddLocalPosCoords(-localPos);
        }

    }
}
