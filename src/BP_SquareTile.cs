/*
 * Turns the road cells of a block grid into finer road pieces and sidewalk props. FillIt may first
 * turn marked rows into viaduct cells in the caller's code array. It then gives every road or
 * viaduct cell a StageData holding tilesRes×tilesRes child pieces, each chosen by matching the
 * road/non-road pattern of its eight surrounding subcells against fixed masks. Countdown fields
 * shared across all cells of a pass space out barricades, street lights and mailboxes along the
 * block. FillAlleySets refills the same row-mark array with its own coin flips and places alley
 * buildings or horizontal checkpoints on every column except column 1.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class BP_SquareTile : BP_Filler
{
    /// <summary>
    /// FillIt copies only element 0 of each of these piece arrays.
    /// </summary>
    public StageData[] tileFilled;
    public StageData[] tileEmpty;
    public StageData[] tileHalf;
    public StageData[] tileCornerIn;
    public StageData[] tileCornerOut;
    /// <summary>
    /// Template given to cells that have no prefab yet; its spawnRects are also copied into road
    /// cells that get no barricade.
    /// </summary>
    public StageDataComponent blankObjRef;

    /// <summary>
    /// Subdivisions per cell side: each road cell receives tilesRes*tilesRes child pieces, so 2
    /// gives four quarter-size pieces.
    /// </summary>
    public int tilesRes = 2;

    /// <summary>
    /// Offsets of the 3x3 neighbourhood in row-major order starting at (-1,-1); index 4 is the
    /// subcell itself, which lines up with the centre entry 5 of every ab mask.
    /// </summary>
    int[] boundX = { -1, 0, 1, -1, 0, 1, -1, 0, 1 };
    int[] boundY = { -1, -1, -1, 0, 0, 0, 1, 1, 1 };

    public GameObject streetLight;
    /// <summary>
    /// Countdowns shared by all cells of one FillIt pass; they run down as half-road pieces are
    /// placed and are reloaded with a new random gap once they reach zero.
    /// </summary>
    int streetLightLinesLeft;
    int mailboxLinesLeft;

    public StageDataComponent roadWallRandoms;
    public StageDataComponent roadWallSidewalkElements;
    public StageDataComponent mailbox;

    public StageData[] alleyBuildings;
    public GameObject[] horizCheckpoints;

    public UnityEngine.Vector3 sidewalkOffset = new Vector3(-0.5f, 0, 0);

    void SetStreetLineNextValue()
    {
        streetLightLinesLeft = Utils.Random(3, 9);
    }

    void SetMailboxNextValue()
    {
        mailboxLinesLeft = Utils.Random(8,48);
    }

    /// <summary>
    /// Counts one slot down and returns true only when the gap has run out, reloading it at once,
    /// so a run of calls yields one true per gap.
    /// </summary>
    bool IsPossibleToAddMailbox()
    {
        mailboxLinesLeft--;
        bool res = mailboxLinesLeft <= 0;

        if (res)
            SetMailboxNextValue();

        return res;
    }

    /// <summary>
    /// Same countdown scheme as the mailbox check; FillIt also decrements this counter once per
    /// row, so both rows and half-road pieces shorten the gap drawn from Utils.Random(3, 9).
    /// </summary>
    bool IsPossibleToAddStreetLight()
    {
        streetLightLinesLeft--;

        bool res = streetLightLinesLeft <= 0;

        if (res)
            SetStreetLineNextValue();

        return res;
    }

    /// <summary>
    /// Per-row marks: 1 for a row chosen by the last fill method to run, -1 otherwise. Both fill
    /// methods index it by row, so its fixed size of 666 caps tilesZ.
    /// </summary>
    int[] clearedHoriz = new int[666];
    /// <summary>
    /// Road cells left before the next barricade; only non-viaduct road cells count it down.
    /// </summary>
    int barricadesLeft;

    /// <summary>
    /// Requires tilesX of at least 3 and tilesZ of at most 666. from is changed in place, so later
    /// fillers and the caller see the viaduct codes written here.
    /// </summary>
    public override void FillIt(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode)
    {
        // All rows start unmarked; the first and last rows are never considered below, so they
        // always stay -1.
        for (int i = 0; i < tilesZ; i++)
            clearedHoriz[i] = -1;

        for (int j = 1; j < tilesZ - 1; j++)
        {
            // Only the first three columns are tested, which with the default width of 3 is the
            // whole row. About a quarter of such rows (random above 0.75) become viaduct, which
            // later suppresses barricades and sidewalk extras on them.
            if (from[tilesX * j] == areaCode && from[tilesX * j + 1] == areaCode && from[tilesX * j + 2] == areaCode)
            {
                if (Utils.Random(0f, 1f) > 0.75f)
                {
                    clearedHoriz[j] = 1;

                    from[tilesX * j] = Blueprint.CODE_VIADUCT;
                    from[tilesX * j + 1] = Blueprint.CODE_VIADUCT;
                    from[tilesX * j + 2] = Blueprint.CODE_VIADUCT;
                }
            }
        }

        // The first barricade comes after Utils.Random(6, 64) road cells; later gaps are drawn
        // from Utils.Random(24, 64).
        barricadesLeft = Utils.Random(6, 64);

        SetStreetLineNextValue();
        SetMailboxNextValue();

        for (int z = 0; z < tilesZ; z++)
        {
            // Extra tick per row, so long stretches without half-road pieces still bring the next
            // street light closer.
            streetLightLinesLeft--;

            for (int x = 0; x < tilesX; x++)
            {
                // Viaduct cells count as road here, so they get road pieces but skip barricades
                // below.
                if (IsValidCodeForRoads(from[tilesX * z + x]) == true)
                {
                    StageData sData;
                    if (stageData[tilesX * z + x] == null)
                    {
                        sData = new StageData();
                        stageData[tilesX * z + x] = sData;
                        sData.childStageData = new List<StageData>();
                    }
                    else
                    {
                        sData = stageData[tilesX * z + x];

                    }

                    // A cell that another filler already gave a prefab keeps it; only cells
                    // without one get the blank template.
                    if (sData.prefabLink == null)
                    {
                        sData.prefabLink = blankObjRef.gameObject;
                        sData.typeID = 0;
                    }

                    bool isNoBarricadePlacementSession = false;

                    // Spawn rects are rebuilt on every pass: barricade cells and viaduct cells end
                    // with none, and every other road cell gets a copy of the template's rects.
                    sData.spawnRects.Clear();

                    if (from[tilesX * z + x] != Blueprint.CODE_VIADUCT)
                    {
                        barricadesLeft--;

                        if (barricadesLeft <= 0)
                        {
                            barricadesLeft = Utils.Random(24, 64);

                            // A barricade cell gets no extras: isNoBarricadePlacementSession then
                            // blocks lights, mailboxes and wall props on all of its subtiles.
                            CreateBarricade(sData);

                            isNoBarricadePlacementSession = true;
                        }
                        else
                        {
                            foreach (var item in blankObjRef.spawnRects)
                            {
                                sData.spawnRects.Add(new BoundsCoord(item, Vector3.zero));
                            }
                        }
                    }
                    else
                    {
                        isNoBarricadePlacementSession = true;
                    }

                    for (int zz = 0; zz < tilesRes; zz++)
                    {
                        for (int xx = 0; xx < tilesRes; xx++)
                        {
                            // nbs holds 1 for a neighbour subcell whose parent cell is not road or
                            // lies off the grid, and 0 for road.
                            int[] nbs = new int[9];

                            int subX = (x * tilesRes + xx);
                            int subZ = (z * tilesRes + zz);

                            for (int i = 0; i < nbs.Length; i++)
                            {
                                // Float division before flooring sends negative subcell
                                // coordinates to the cell on the left. For example, tilesRes 2, subX
                                // 0 and offset -1 give floor(-0.5) = -1, which the bounds test
                                // treats as off-grid; integer division would give 0 and wrongly
                                // read cell 0.
                                int cx = Mathf.FloorToInt(((subX + boundX[i])) / (tilesRes * 1f));
                                int cy = Mathf.FloorToInt(((subZ + boundY[i])) / (tilesRes * 1f));

                                int index = tilesX * cy + cx;

                                // Off-grid neighbours count as non-road, so pieces on the grid
                                // border match the masks as if non-road lay beyond it.
                                if (index < 0 || index >= from.Length || cx < 0 || cx >= tilesX || cy < 0 || cy >= tilesZ)
                                {
                                    nbs[i] = 1; //conta como outra coisa!
                                }
                                else
                                {
                                    nbs[i] = IsValidCodeForRoads(from[index]) ? 0 : 1;
                                }
                            }

                            StageData sd = new StageData();

                            // Masks use the same row-major order as nbs: 1 requires non-road, 0
                            // requires road and 5 matches anything (see BoundsCheck). ab2..ab5 are
                            // L shapes with non-road on two sides and their shared corner,
                            // ab6..ab9 have non-road on one diagonal only, ab10..ab13 on one edge,
                            // and ab14 on all four edges.
                            int[] ab2 = { 1, 0, 0,
                                          1, 5, 0,
                                          1, 1, 1 };

                            int[] ab3 = { 1, 1, 1,
                                          1, 5, 0,
                                          1, 0, 0 };

                            int[] ab4 = { 1, 1, 1,
                                          0, 5, 1,
                                          0, 0, 1 };

                            int[] ab5 = { 0, 0, 1,
                                          0, 5, 1,
                                          1, 1, 1 };

                            int[] ab6 = { 1, 0, 0,
                                          0, 5, 0,
                                          0, 0, 0 };

                            int[] ab7 = { 0, 0, 1,
                                          0, 5, 0,
                                          0, 0, 0 };

                            int[] ab8 = { 0, 0, 0,
                                          0, 5, 0,
                                          0, 0, 1 };

                            int[] ab9 = { 0, 0, 0,
                                          0, 5, 0,
                                          1, 0, 0 };

                            int[] ab10 = { 5, 1, 5,
                                          0, 5, 0,
                                          0, 0, 0 };

                            int[] ab11 = { 0, 0, 5,
                                          0, 5, 1,
                                          0, 0, 5 };

                            int[] ab12 = { 0, 0, 0,
                                          0, 5, 0,
                                          5, 1, 5 };

                            int[] ab13 = { 5, 0, 0,
                                          1, 5, 0,
                                          5, 0, 0 };

                            int[] ab14 = { 5, 1, 5,
                                          1, 5, 1,
                                          5, 1, 5 };


                            // Rotations are sums of these bases. For example, ab4 gives 270 + 180
                            // + 180 = 630 degrees and ab7 gives 90 + 180 + 90 + 90 = 450; SetRot
                            // receives them unreduced.
                            float baseRoadRot = -90;
                            float rotCornerIn = 180;

                            if (BoundsCheck(ab2, nbs))
                            {
                                sd.CopyFrom(tileCornerOut[0]);
                                sd.SetRot(-90 + rotCornerIn);
                            }
                            else if (BoundsCheck(ab3, nbs))
                            {
                                sd.CopyFrom(tileCornerOut[0]);
                                sd.SetRot(90 + rotCornerIn + 90);
                            }
                            else if (BoundsCheck(ab4, nbs))
                            {
                                sd.CopyFrom(tileCornerOut[0]);
                                sd.SetRot(270 + rotCornerIn + 180);
                            }
                            else if (BoundsCheck(ab5, nbs))
                            {
                                sd.CopyFrom(tileCornerOut[0]);
                                sd.SetRot(0 + rotCornerIn);
                            }
                            else if (BoundsCheck(ab6, nbs))
                            {
                                sd.CopyFrom(tileCornerIn[0]);
                                sd.SetRot(-90 + rotCornerIn + 90);
                            }
                            else if (BoundsCheck(ab7, nbs))
                            {
                                sd.CopyFrom(tileCornerIn[0]);
                                sd.SetRot(90 + rotCornerIn + 90 + 90);
                            }
                            else if (BoundsCheck(ab8, nbs))
                            {
                                sd.CopyFrom(tileCornerIn[0]);
                                sd.SetRot(270 + rotCornerIn + 180 + 90);
                            }
                            else if (BoundsCheck(ab9, nbs))
                            {
                                sd.CopyFrom(tileCornerIn[0]);
                                sd.SetRot(0 + rotCornerIn + 90);
                            }
                            else if (BoundsCheck(ab10, nbs))
                            {
                                sd.CopyFrom(tileHalf[0]);
                                sd.SetRot(0 + baseRoadRot);

                                // Sidewalk extras go only on half-road pieces, and only in cells
                                // that got neither a barricade nor viaduct status.
                                if (isNoBarricadePlacementSession == false)
                                    AddRoadWallExtras(sd);
                            }
                            else if (BoundsCheck(ab11, nbs))
                            {
                                sd.CopyFrom(tileHalf[0]);
                                sd.SetRot(180);

                                if (isNoBarricadePlacementSession == false)
                                    AddRoadWallExtras(sd);

                            }
                            else if (BoundsCheck(ab12, nbs))
                            {
                                sd.CopyFrom(tileHalf[0]);
                                sd.SetRot(180 + baseRoadRot);

                                if (isNoBarricadePlacementSession == false)
                                    AddRoadWallExtras(sd);
                            }
                            else if (BoundsCheck(ab13, nbs))
                            {
                                sd.CopyFrom(tileHalf[0]);
                                sd.SetRot(0);

                                if (isNoBarricadePlacementSession == false)
                                    AddRoadWallExtras(sd);
                            }

                            else if (BoundsCheck(ab14, nbs))
                            {
                                sd.CopyFrom(tileFilled[0]);
                            }
                            else
                            {
                                // A subtile matching none of the masks ends here; this includes
                                // one with road on all eight sides, since every other mask needs
                                // at least one non-road neighbour.
                                sd.CopyFrom(tileEmpty[0]);
                            }

                            // This is the same object as sData above, so every subtile becomes a
                            // child of its cell.
                            stageData[tilesX * z + x].childStageData.Add(sd);

                            float sizeIt = StageMotherSystem.tileSize;

                            sd.typeID = 0;
                            // Places subtiles inside the cell with a step of tileSize/tilesRes:
                            // for tilesRes 2 and tile size T, the x and z offsets are -T/4 and
                            // +T/4.
                            sd.AddLocalPosCoords(new Vector3(xx * (sizeIt / tilesRes) - (sizeIt / tilesRes) * 0.5f,
                                                             0,
                                                             zz * (sizeIt / tilesRes) - (sizeIt / tilesRes) * 0.5f));


                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// A street light takes priority over a mailbox, and because of the else-if the mailbox
    /// countdown advances only when no light is placed. When neither is due, a generic sidewalk
    /// element goes at sidewalkOffset. A random wall prop is always added 1.5 units along local x.
    /// </summary>
    private void AddRoadWallExtras(StageData sd)
    {
        if (IsPossibleToAddStreetLight())
        {
            AddStreetLight(sd);
        }
        else if (IsPossibleToAddMailbox())
        {
            AddStageDataComponent(sd, mailbox, sidewalkOffset);
        }
        else AddStageDataComponent(sd, roadWallSidewalkElements, sidewalkOffset);

        AddStageDataComponent(sd, roadWallRandoms, new Vector3(1.5f, 0, 0));
    }

    bool IsValidCodeForRoads(int v)
    {
        return v == Blueprint.CODE_VIADUCT || v == Blueprint.CODE_ROAD;
    }

    /// <summary>
    /// Unlike FillIt, this marks rows by a coin flip and leaves from unchanged. It also overwrites
    /// FillIt's marks and gives every cell outside column 1 a StageData, whatever that cell's code.
    /// </summary>
    public void FillAlleySets(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode)
    {
        int minZ = Mathf.RoundToInt(tilesZ * 0.2f);
        int maxZ = Mathf.RoundToInt(tilesZ * 0.8f);
        Utils.Random(minZ, maxZ);

        for (int i = 0; i < tilesZ; i++)
            clearedHoriz[i] = -1;

        for (int j = 1; j < tilesZ - 1; j++)
        {
            if (from[tilesX * j] == areaCode && from[tilesX * j + 1] == areaCode && from[tilesX * j + 2] == areaCode)
            {
                if (Utils.headOrTails())
                {
                    clearedHoriz[j] = 1;
                }
            }
        }

        for (int z = 0; z < tilesZ; z++)
        {
            for (int x = 0; x < tilesX; x++)
            {
                if (x != 1)
                {
                    StageData sd;
                    if (stageData[tilesX * z + x] == null)
                    {
                        sd = new StageData();
                        stageData[tilesX * z + x] = sd;
                        sd.childStageData = new List<StageData>();
                    }
                    else
                    {
                        sd = stageData[tilesX * z + x];

                    }

                    if (sd.prefabLink == null)
                    {
                        sd.prefabLink = blankObjRef.gameObject;
                        sd.typeID = 0;
                    }

                    StageData ssd = new StageData();

                    ssd.CopyFrom(alleyBuildings[0]);

                    // In marked rows only column 0 gets a piece, a randomly chosen checkpoint; the
                    // other columns of those rows get nothing.
                    if (x == 0 && clearedHoriz[z] > 0)
                    {
                        StageData checkpoint = new StageData();
                        checkpoint.childStageData = new List<StageData>();
                        checkpoint.prefabLink = horizCheckpoints[Utils.Random(0, horizCheckpoints.Length)];
                        checkpoint.typeID = 0;
                        checkpoint.AddLocalPosCoords(Vector3.zero);

                        if (sd.childStageData == null)
                            sd.childStageData = new List<StageData>();

                        sd.AddChild(checkpoint);
                    }
                    else if (clearedHoriz[z] < 0)
                    {
                        ssd.typeID = 0;

                        if (sd.childStageData == null)
                            sd.childStageData = new List<StageData>();

                        sd.AddChild(ssd);

                        Vector3 adjust = Vector3.zero;
                        if (x == 0)
                        {
                            ssd.SetRot(180f);
                            ssd.AddLocalPosCoords(adjust);
                        }
                        else
                        {
                            ssd.AddLocalPosCoords(-adjust);
                        }
                    }


                }
            }
        }
    }

    /// <summary>
    /// Adds a barricade obtained from StageMotherSystem.instance as a child at the cell origin,
    /// turned to the cell's current rotValue.
    /// </summary>
    private void CreateBarricade(StageData tile)
    {
        GameObject bar = StageMotherSystem.instance.GetBarricadeObject();

        StageData sd = new StageData();
        sd.prefabLink = bar;
        sd.typeID = 0;
        sd.SetRot(tile.rotValue);
        sd.AddLocalPosCoords(Vector3.zero);

        if (tile.childStageData == null)
            tile.childStageData = new List<StageData>();

        tile.AddChild(sd);
    }

    /// <summary>
    /// The light sits at the piece's origin, turned 180 degrees from it; the piece's child list is
    /// replaced by a new one holding just the light.
    /// </summary>
    private void AddStreetLight(StageData sd)
    {
        StageData ssd = new StageData();

        ssd.prefabLink = streetLight;
        ssd.typeID = 0;
        ssd.SetRot(sd.rotValue + 180);
        ssd.AddLocalPosCoords(Vector3.zero);

        sd.childStageData = new List<StageData>();
        sd.AddChild(ssd);
    }

    /// <summary>
    /// Only mask entries 0 and 1 constrain the result; any other value, such as 5, is a wildcard.
    /// For example, ab6 matches nbs {1,0,0,0,0,0,0,0,0} but fails on {1,1,0,...} at index 1. The
    /// loop runs over the mask's length, so nbs must be at least that long.
    /// </summary>
    bool BoundsCheck(int[] mask, int[] nbs)
    {
        for (int i = 0; i < mask.Length; i++)
        {
            if (mask[i] == 1 && nbs[i] != 1)
                return false;

            if (mask[i] == 0 && nbs[i] != 0)
                return false;
        }

        return true;
    }
}
