/*
 * Builds one block of tilesX by tilesZ cells. Column tilesX/2 is always road, and every other cell
 * is road with a 35% chance and building otherwise. The code grid preStageData goes to the road
 * tile set and the inner-building filler, which create StageData for the cells they handle. Build
 * then picks a building set per vertical run of equal codes, creates and positions the remaining
 * cells, and finally runs the alley and extra fillers over the finished array. MatchesPattern, GetRoadIndex
 * and TilesEqual read preStageData, so they are valid only after Build has filled it.
 */
using UnityEngine;

//classe para gerar quarteirões completos de alvenaria/concreto
public class BlueprintCityBlock : Blueprint
{
    public static int CODE_ROAD = 0;
    public static int CODE_BUILDING = 1;

    public BuildingSetData[] listBuildings;
    public StageData[] listRoads;
    public StageData[] listAlts;

    public BP_SquareTile tileSetRoads;

    public BP_Filler tilesetInnerBuild;
    public BP_Alleyway tilesetAlleys;

    public BP_Filler[] extraFillers;

    /// <summary>
    /// Cell codes of the current Build, indexed tilesX*z + x; tileSetRoads may rewrite whole rows
    /// of it to viaduct.
    /// </summary>
    int[] preStageData;
    /// <summary>
    /// Per-cell list index, into listBuildings for building cells and into listAlts otherwise; all
    /// cells of one vertical run share a value.
    /// </summary>
    int[] cellSetIndex;

    bool[] coordsP1 = new bool[] { false, false, true, true, true, true, true, true, false, true, true, true, true, false, true, false };
    bool[] coordsP2 = new bool[] { true, false, false, true, true, true, true, true, false, true, true, true, true, false, true, false };

    /* ''
     *  ***   p1
     */

    int[] p1 = { 0, 2,
                 0, 1,
                 1, 2 };

    /* '*'
     *  **  p2
     */

    int[] p2 = { 0, 2,
                 0, 1,
                 0, 2 };

    /* *''
     *  ** p3
     */

    int[] p3 = {1, 2,
                0, 1,
                0, 2};

    /* *''
     *  *' p4
     */

    int[] p4 = {1, 2,
                0, 1,
                1, 2};

    /* **
     * '* p5
     */

    int[] p5 = {2,  0,
                1,  0,
                2, 1};

    /* **
     * '' p6
     */

    int[] p6 = { 2, 0,
                 1, 0,
                 2, 0 };

    /* '*
     * '* p7
     */

    int[] p7 = { 2, 1,
                 1, 0,
                 2, 0 };

    /* '*
     * '' p8
     */

    int[] p8 = { 2, 1,
                 1, 0,
                 2, 1 };

    /* '''
     *  ** p9
     */

    int[] p9 = {0,0,
                0,0,
                1,1};

    /* '**
     *  '' p10
     */

    int[] p10 = { 1, 1,
                  0, 0,
                  0, 0 };

    /* '**
     *  '* p11
     */

    int[] p11 = { 1, 1,
                  0, 0,
                  1, 1 };

    /* '**
     *  '' p12
     */

    int[] p12 = { 1, 1,
                  0, 0,
                  1, 0 };


    /* '**
     *  '' p13
     */

    int[] p13 = { 1, 1,
                  0, 0,
                  0, 1 };

    /* ''*
     *  '* p14
     */

    int[] p14 = { 0, 1,
                  0, 0,
                  1, 1 };

    /* *'
     * *' p15
     */

    int[] p15 = { 1, 0,
                  0, 0,
                  1, 1 };

    /* ''
     * '' p16
     */

    int[] p16 = { 0, 0,
                  0, 0,
                  0, 0 };

    /* ''
     * *' p17
     */

    int[] p17 = { 0, 0,
                  0, 0,
                  1, 0 };

    /* ''
     * '* p18
     */

    int[] p18 = { 0, 0,
                  0, 0,
                  0, 1 };

    /* *'
     * '' p19
     */

    int[] p19 = { 1, 0,
                  0, 0,
                  0, 0 };


    /* '*
     * '' p20
     */

    int[] p20 = { 0, 1,
                  0, 0,
                  0, 0 };



    /// <summary>
    /// The six entries of each p pattern are read as pairs per row: pcx gives the column (0 or 2,
    /// the outer columns) and pcy the row offset (+1, 0, -1). Entry 3, for example, is column 2 of
    /// row y.
    /// </summary>
    int[] pcx = { 0, 2,
                 0, 2,
                 0, 2 };

    int[] pcy = { 1, 1,
                 0, 0,
                 -1, -1 };

    public override StageData[] Build(float money, int level)
    {
        //monta padrão
        float tileSize = StageMotherSystem.tileSize;

        preStageData = new int[tilesX * tilesZ];

        StageData[] stageData = new StageData[tilesX * tilesZ];

        int startZ = 0;
        // Integer division centres the grid: tilesX 3 gives 3/2 = 1, so startX = -tileSize and the
        // columns sit at -T, 0 and +T.
        float startX = (((tilesX / 2) * -1) * tileSize);
        float startY = 0;

        //this is supposed to give a neat big horizontal road!
        int roadColumn = Mathf.RoundToInt(tilesX / 2);

        // Column tilesX/2 (1 for width 3, since the division is integer before rounding) is forced
        // to road; every other cell is road when Random.Range exceeds 0.65.
        for (int z = startZ; z < startZ + tilesZ; z++)
        {
            for (int x = 0; x < tilesX; x++)
            {
                if (x == roadColumn)
                {
                    preStageData[tilesX * z + x] = CODE_ROAD;
                }
                else
                {
                    if (Random.Range(0f, 1f) > 0.65f)
                    {
                        preStageData[tilesX * z + x] = CODE_ROAD;
                    }
                    else
                    {
                        preStageData[tilesX * z + x] = CODE_BUILDING;
                    }
                }

            }
        }

        // Order matters: the road set runs first and may rewrite rows of preStageData to viaduct,
        // which the building filler and every later step then see.
        tileSetRoads.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_ROAD);
        tilesetInnerBuild.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_BUILDING);

        cellSetIndex = new int[preStageData.Length];

        // A new index is drawn on row 0 and wherever a cell's code differs from the row before it;
        // otherwise the cell copies the previous row's value. For example, codes B,B,R,B down a
        // column give r1,r1,r2,r3, so stacked building cells share one building set.
        for (int z = startZ; z < startZ + tilesZ; z++)
        {
            for (int x = 0; x < tilesX; x++)
            {
                bool newSeedGen = false;

                if (z > 0 && preStageData[tilesX * (z - 1) + x] != preStageData[tilesX * z + x])
                {
                    newSeedGen = true;
                }

                if (z == 0)
                    newSeedGen = true;

                if (newSeedGen)
                {
                    int setIndex;
                    if (preStageData[tilesX * z + x] == CODE_BUILDING)
                        setIndex = Random.Range(0, listBuildings.Length);
                    else
                        setIndex = Random.Range(0, listAlts.Length);

                    cellSetIndex[tilesX * z + x] = setIndex;
                }
                else
                {
                    cellSetIndex[tilesX * z + x] = cellSetIndex[tilesX * (z - 1) + x];
                }
            }
        }

        for (int z = startZ; z < startZ + tilesZ; z++)
        {
            for (int x = 0; x < tilesX; x++)
            {
                // Cells already created by a filler are only positioned and late-initialised; they
                // skip the type and list selection below.
                if (stageData[tilesX * z + x] != null)
                {
                    //means it was set recently somewhere else!
                    stageData[tilesX * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));
                    stageData[tilesX * z + x].LateInit(StageMotherSystem.mainStageData, x, z);
                    continue;
                }
                else if (preStageData[tilesX * z + x] == BlueprintCityBlock.CODE_ROAD)
                {
                    stageData[tilesX * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));
                    continue;
                }

                // Cells in column 1 that reach here get listRoads[0], with typeID from
                // GetRoadIndex: the 1-based number of the first p pattern matching the outer
                // columns around row z, or 0 if none does.
                if (x == 1)
                {
                    stageData[tilesX * z + x] = new StageData();
                    stageData[tilesX * z + x].father = StageMotherSystem.mainStageData;
                    int roadIndex = GetRoadIndex(z);

                    stageData[tilesX * z + x].CopyFrom(listRoads[0]);
                    stageData[tilesX * z + x].typeID = roadIndex;

                    bool isRight = x < Mathf.RoundToInt((tilesX / 2));

                    stageData[tilesX * z + x].isRight = isRight;
                    stageData[tilesX * z + x].GetCoords(x, z);

                    stageData[tilesX * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));

                }
                else
                {
                    // True for columns left of tilesX/2; it is stored as isRight and mirrors
                    // typeIds 1 and 2 below.
                    bool isRight = x < Mathf.RoundToInt((tilesX / 2));

                    stageData[tilesX * z + x] = new StageData();
                    stageData[tilesX * z + x].father = StageMotherSystem.mainStageData;

                    int typeId = 0;
                    #region typeIdtrick
                    // typeId records where the cell sits in its vertical run: 0 when it stands
                    // alone or lies on the first or last row, 1 or 2 at an end of the run, and 3
                    // in the middle. For example, in a left column with R,B,B,B,R at z 3..7, z 4
                    // gets 1, z 5 gets 3 and z 6 gets 2.
                    if (z - 1 >= 0 && TilesEqual(x, z - 1, x, z) == false && z + 1 < tilesZ && TilesEqual(x, z + 1, x, z) == false)
                    {
                        typeId = 0;
                    }
                    else if (z + 1 < tilesZ && TilesEqual(x, z, x, z + 1) == false && z - 1 >= 0 && TilesEqual(x, z, x, z - 1) == true)
                    {
                        if (isRight) typeId = 2; else typeId = 1;
                    }
                    else if (z - 1 >= 0 && TilesEqual(x, z, x, z - 1) == false && z + 1 < tilesZ && TilesEqual(x, z, x, z + 1) == true)
                    {
                        if (isRight) typeId = 1; else typeId = 2;
                    }
                    else  if (z - 1 >= 0 && TilesEqual(x, z, x, z - 1) == true && z + 1 < tilesZ && TilesEqual(x, z, x, z + 1) == true )
                    {
                        typeId = 3;
                    }
                    #endregion

                    // Only building cells copy a set; cells with other codes keep an empty
                    // StageData that is still given coordinates and a position.
                    if (preStageData[tilesX * z + x] != BlueprintCityBlock.CODE_ROAD)
                    {
                        if (preStageData[tilesX * z + x] == BlueprintCityBlock.CODE_BUILDING)
                        {
                            stageData[tilesX * z + x].CopyFrom(listBuildings[cellSetIndex[tilesX * z + x]].sData);
                            stageData[tilesX * z + x].typeID = typeId;
                        }
                    }

                    stageData[tilesX * z + x].isRight = isRight;
                    stageData[tilesX * z + x].GetCoords(x, z);
                    stageData[tilesX * z + x].SetInitialPos(new Vector3(startX + (x * tileSize), startY, startZ + (z * tileSize)));
                }


            }
        }

        // The alley and extra fillers run last, so they see every cell created above; all of them
        // receive CODE_ROAD as the area code.
        if (tilesetAlleys)
            tilesetAlleys.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_ROAD);

        foreach (var a in this.extraFillers)
        {
            a.FillIt(preStageData, stageData, tilesX, tilesZ, CODE_ROAD);
        }

        return stageData;
    }

    /// <summary>
    /// Tests a six-entry pattern against the outer columns of rows y+1, y and y-1 through pcx and
    /// pcy. The value 2 is a wildcard and every other entry must equal the cell code exactly, so
    /// viaduct code 12 never matches. y needs a row on each side.
    /// </summary>
    bool MatchesPattern(int[] pattern, int y)
    {
        for (int i = 0; i < pattern.Length; i++)
        {
            if (pattern[i] == 2)
                continue;

            int cX = pcx[i];
            int cY = y + pcy[i];

            if (pattern[i] != preStageData[tilesX * cY + cX])
            {
                return false;
            }
        }

        return true;
    }

    bool IsBuilding(int x, int y)
    {
        return preStageData[tilesX * y + x] == BlueprintCityBlock.CODE_BUILDING;
    }

    /// <summary>
    /// Compares raw codes, so road and viaduct cells count as different.
    /// </summary>
    bool TilesEqual(int x1, int y1, int x2, int y2)
    {
        return preStageData[tilesX * y2 + x2] == preStageData[tilesX * y1 + x1];
    }

    /// <summary>
    /// The first and last rows return 0 before MatchesPattern could read row -1 or row tilesZ. Otherwise
    /// patterns are tried in order p1..p20 and the first match wins. For example, outer columns
    /// that are road in all three rows fail p1..p15, each of which needs a building somewhere, and
    /// match p16, giving 16.
    /// </summary>
    int GetRoadIndex(int y)
    {
        int[][] lists = { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11, p12, p13, p14, p15, p16, p17, p18, p19, p20 };

        if (y == 0)
            return 0;

        if (y >= tilesZ - 1)
            return 0;

        for (int i = 0; i < lists.Length; i++)
        {
            if (MatchesPattern(lists[i], y))
                return (i + 1);
        }

        return 0;
    }

}
