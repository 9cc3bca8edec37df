/*
 * Lays out a grid of city tiles for a stage. It first stores a road or building code per cell in
 * preStageData, then lets the road and filler tile sets fill some StageData entries and creates
 * the remaining entries itself. Even rows are road all the way across; odd rows are buildings
 * except one random road column and rare random road cells. A cell reuses the set index of the
 * cell in the previous row when their codes match, and draws a new random index otherwise. The
 * alley tile set, if assigned, runs last over the finished grid.
 */
using UnityEngine;

public class BlueprintCityHorizontal : Blueprint
{
    public BuildingSetData[] listBuildings;
    public StageData[] listRoads;
    public StageData[] listAlts; // for gaps in between buildings

    public BP_SquareTile tileSetRoads;
    public BP_Filler tilesetInnerBuild;
    public BP_Alleyway tilesetAlleys;

    /// <summary>
    /// Cell codes stored in preStageData.
    /// </summary>
    static int CODE_ROAD = 0;
    static int CODE_BUILDING = 1;

    bool[] coordsP1 = {false
            , false
            , true
            ,true
            , true
            ,true
            ,true
            ,true
            , false
            , true
            ,true
            ,true
            ,true
        , false
            ,  true
        ,false        };
    bool[] coordsP2 = {true
            , false
            , false
            ,true
            , true
            ,true
            ,true
            ,true
            , false
 , true
            ,  true
            ,  true
           ,  true
        , false
            , true
        , false        };


    /// <summary>
    /// Each pattern lists six expected codes for the cells set by pcx and pcy, and 2 matches any
    /// code; GetRoadIndex tries them in this order.
    /// </summary>
    int[] p1 = { 0, 2, 0, 1, 1, 2 };
    int[] p2 = { 0, 2, 0, 1, 0, 2 };
    int[] p3 = { 1, 2, 0, 1, 0, 2 };
    int[] p4 = { 1, 2, 0, 1, 1, 2 };
    int[] p5 = { 2, 0, 1, 0, 2, 1 };
    int[] p6 = { 2, 0, 1, 0, 2, 0 };
    int[] p7 = { 2, 1, 1, 0, 2, 0 };
    int[] p8 = { 2, 1, 1, 0, 2,1 };

    int[] p9 = { 0, 0, 0, 0, 1,1 };
    int[] p10 = { 1, 1, 0, 0, 0,0 };
    int[] p11 = { 1, 1, 0, 0, 1,1 };

    int[] p12 = { 1, 1, 0, 0, 1,0 };
    int[] p13 = { 1, 1, 0, 0, 0,1 };


    int[] p14 = { 0, 1, 0, 0, 1,1 };
    int[] p15 = { 1, 0, 0, 0, 1,1 };
    int[] p16 = { 0, 0, 0, 0, 0,0 };
    int[] p17 = { 0, 0, 0, 0, 1,0 };
    int[] p18 = { 0, 0, 0, 0, 0,1 };
    int[] p19 = { 1, 0, 0, 0, 0,0 };
    int[] p20 = { 0, 1, 0, 0, 0,0 };

    /// <summary>
    /// Slot k of a pattern checks column pcx[k] at row y plus pcy[k]: columns 0 and 2 of rows y+1,
    /// y and y-1.
    /// </summary>
    int[] pcx = { 0,2,0,2,0,2};
    int[] pcy = { 1,1,0,0,-1,-1};

    int[] preStageData;
    int[] cellSetIndex;

    public override StageData[] Build(float money, int level)
    {
        float tileSize = StageMotherSystem.tileSize;

        // PreBuilding
        preStageData = new int[this.tilesX * this.tilesZ];

        // Cell (j, i) is stored at tilesX * i + j, row by row with tilesX columns.
        StageData[] stageData = new StageData[this.tilesX * this.tilesZ];

        int initI = 0;


        int finRow = initI + tilesZ;

        // Integer division centres the grid on x = 0: with tilesX 5 and tileSize 10, columns run
        // from -20 to 20.
        float startX = (tilesX / 2) * -(tileSize);
        float startZ = 0f;

        int colHalf = Mathf.RoundToInt(tilesX / 2);
        bool lineLeft = false;

        for (int i = initI; i < finRow; i++)
        {
            // Even rows are forced to road; in odd rows, the column picked by zl.Utils.Random is
            // road and other cells become road about 5% of the time.
            lineLeft = (i % 2 == 0);
            int alt = zl.Utils.Random(0, tilesX);
            for (int j = 0; j < tilesX; j++)
            {
                {
                    if (lineLeft || j == alt)
                    {
                        preStageData[tilesX * i + j] = CODE_ROAD;
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0f, 1f) > 0.95f)
                        {
                            preStageData[tilesX * i + j] = CODE_ROAD;
                        } else
                        {
                            preStageData[tilesX * i + j] = CODE_BUILDING;
                        }
                    }
                }

            }
        }

        // The tile sets run before the manual pass, and any cell they leave non-null is only
        // positioned and late-initialised below.
        tileSetRoads.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_ROAD);
        tilesetInnerBuild.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_BUILDING);


        cellSetIndex = new int[preStageData.Length];
        for (int i = initI; i < finRow; i++)
        {
            for (int j = 0; j < tilesX; j++)
            {
                bool preDifferent = false;

                // Row 0 and any cell whose code differs from the previous row's cell draw a fresh
                // index; the rest copy it. Because even rows are all road, an odd-row building
                // always draws a fresh index, while an odd-row road copies the index of the road
                // row before it.
                if (i > 0)
                {
                    if (preStageData[tilesX * (i - 1) + j] != preStageData[tilesX * i + j])
                    {
                        preDifferent = true;
                    }
                }


                if (i == 0)
                {
                    preDifferent = true;
                }

                if (preDifferent)
                {

                    int setIndex;

                    if (preStageData[tilesX * i + j] == CODE_BUILDING)
                    {
                        setIndex = UnityEngine.Random.Range(0, listBuildings.Length);
                    } else
                    {
                        setIndex = UnityEngine.Random.Range(0, listAlts.Length);
                    }

                    cellSetIndex[tilesX * i + j] = setIndex;
                }
                else
                {
                    cellSetIndex[tilesX * i + j] = cellSetIndex[tilesX * (i - 1) + j];
                }
            }

        }

        for (int i = initI; i < finRow; i++)
        {
            // One left/right flag per row, stored on every tile created in that row.
            bool isRight = zl.Utils.Random(0f, 1f) > 0.5f;

            for (int j = 0; j < tilesX; j++)
            {
                // CREATE ON TILE
                if (stageData[tilesX * i + j] != null)
                {
                    // Cells already filled by a tile set only get their world position and late
                    // initialisation here.
                    stageData[tilesX * i + j].SetInitialPos(new Vector3(startX + j * tileSize, 0, startZ + i * tileSize));
                    stageData[tilesX * i + j].LateInit(StageMotherSystem.mainStageData, j, i);
                }
                else
                {

                    // PutInRoadHere!
                    if (preStageData[tilesX * i + j] == CODE_ROAD)
                    {
                        stageData[tilesX * i + j].SetInitialPos(new Vector3(startX + j * tileSize, 0, startZ + i * tileSize));
                    }
                    else if (j == 111)
                    {
                        stageData[tilesX * i + j] = new StageData();
                        stageData[tilesX * i + j].father = StageMotherSystem.mainStageData;
                        int iStage = GetRoadIndex(i);


                        stageData[tilesX * i + j].CopyFrom(listRoads[0]);
                        stageData[tilesX * i + j].typeID = iStage;
                        stageData[tilesX * i + j].isRight = isRight;
                        stageData[tilesX * i + j].GetCoords(j, i);
                        stageData[tilesX * i + j].SetInitialPos(new Vector3(startX + j * tileSize, 0, startZ + i * tileSize));
                    }
                    else
                    {
                        stageData[tilesX * i + j] = new StageData();
                        stageData[tilesX * i + j].father = StageMotherSystem.mainStageData;
                        int iStage = 0;

                        // Piece type from the vertical neighbours: 0 if the cell differs from
                        // both, 1 or 2 at the end or the start of a run of equal cells (swapped by
                        // isRight), 3 in the middle. On the first and last rows every test fails
                        // and the type stays 0.
                        if (i-1 >= 0 && !TilesEqual(j, i-1, j, i) && i + 1 < tilesZ && !TilesEqual(j, i + 1, j, i))
                        {
                            iStage = 0;
                        } else if (i + 1 < tilesZ && !TilesEqual(j, i, j, i + 1) && i - 1 >= 0 && TilesEqual(j, i, j, i-1))
                            {

                            if (isRight)
                            {
                                iStage = 2;
                            }
                            else
                            {
                                iStage = 1;
                            }
                                
                            }
                            else if (i - 1 >= 0  && !TilesEqual(j, i, j, i-1) && i + 1 < tilesZ && TilesEqual(j, i, j, i + 1))
                        {
                            if (isRight)
                            {
                                iStage = 1;
                            }
                            else
                            {
                                iStage = 2;
                            }

                        } else if (i - 1 >= 0 && TilesEqual(j, i, j, i - 1) && i + 1 < tilesZ && TilesEqual(j, i, j, i + 1))
                        {
                            iStage = 3;
                        }

                        // Only building cells copy a listBuildings entry and take the computed
                        // piece type; every non-road cell here is rotated by SetRot(90).
                        if (preStageData[tilesX * i + j] != CODE_ROAD)
                        {
                            if (preStageData[tilesX * i + j] == CODE_BUILDING)
                            {
                                stageData[tilesX * i + j].CopyFrom(listBuildings[cellSetIndex[tilesX * i + j]].sData);
                                stageData[tilesX * i + j].typeID = iStage;
                            }

                            stageData[tilesX * i + j].SetRot(90);
                        }

                        stageData[tilesX * i + j].isRight = isRight;
                        stageData[tilesX * i + j].GetCoords(j, i);

                        stageData[tilesX * i + j].SetInitialPos(new Vector3(startX + j * tileSize, 0, startZ + i * tileSize));
                    }
                }
            }
        }

        if (tilesetAlleys)
        {
            tilesetAlleys.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_ROAD);
        }

        return stageData;
    }

    // MatchesPattern
    bool MatchesPattern(int[] pattern, int y)
    {
        // Reads only columns 0 and 2 of rows y-1 to y+1, so it needs tilesX of at least 3 and y
        // away from the grid's edges; GetRoadIndex guarantees the rows by rejecting the first and
        // last.
        for (int i = 0; i < pattern.Length; i++)
        {
            if (pattern[i] != 2)
            {
                int cX = pcx[i];
                int cY = y + pcy[i];

                if (preStageData[tilesX * cY + cX] != pattern[i])
                {
                    return false;
                }
            }
        }
        return true;
    }

    bool IsBuilding(int x, int y)
    {
        return preStageData[tilesX * y + x] == CODE_BUILDING;
    }

    bool TilesEqual(int x1, int y1, int x2, int y2)
    {
        return (preStageData[tilesX * y2 + x2] == preStageData[tilesX * y1 + x1]);
    }

    int GetRoadIndex(int y)
    {
        // The first matching pattern wins and its position plus one is returned, so matching p3
        // gives 3; 0 means an edge row or no match.
        int[][] patterns = { p1, p2, p3, p4, p5, p6, p7, p8,p9,p10,p11, p12, p13, p14, p15, p16, p17, p18, p19, p20
        };

        if (y == 0)
        {
            return 0;
        }

        if (y >= tilesZ - 1)
        {
            return 0;
        }

        for (int i=0;i<patterns.Length;i++)
        {
            if ( MatchesPattern(patterns[i], y) )
            {
                return i+1;
            }
        }

        return 0;
    }
}
