/*
 * Builds one stage out of several blueprints. It picks numBlocksForMix distinct blocks at random
 * and may put a random connection piece between them. On levels 2 and 4 it instead puts one random
 * fidaStops entry right after the first block. Each chosen blueprint is then built in order, and
 * its StageData array is appended to the result. Every later piece's cells are shifted forward
 * along z by the length already built.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlueprintCityMixer : Blueprint
{
    public int numBlocksForMix = 2;
    public int blockLenForMix = 10;

    public Blueprint[] blocks;
    public Blueprint[] connections;
    public Blueprint[] fidaStops;

    public override StageData[] Build(float money = 0, int level = 0)
    {
        // Holds the indices of the blocks not yet picked. Removing each pick at the end of the
        // loop keeps blocks from repeating.
        List<int> optsIndices = new List<int>();
        List<Blueprint> finalChoices = new List<Blueprint>();

        for (int i = 0; i < blocks.Length; i++)
            optsIndices.Add(i);

        // This is true for the first iteration only, so the fida stop always follows the first
        // block and takes the place of that block's connection.
        bool placeFidaStop = (level == 2 || level == 4) && fidaStops.Length != 0;

        for (int i = 0; i < numBlocksForMix; i++)
        {
            int pickIndex = zl.Utils.Random(0, optsIndices.Count);
            finalChoices.Add(blocks[optsIndices[pickIndex]]);

            if (!placeFidaStop)
            {
                // No connection is added after the last block, so the sequence always ends with a
                // block. A null connection entry just leaves that gap empty.
                if (i < numBlocksForMix - 1 && connections.Length != 0)
                {
                    int connectionIndex = zl.Utils.Random(0, connections.Length);
                    if (connections[connectionIndex] != null)
                        finalChoices.Add(connections[connectionIndex]);
                }
            }
            else
            {
                finalChoices.Add(fidaStops[zl.Utils.Random(0, fidaStops.Length)]);
                placeFidaStop = false;
            }

            optsIndices.RemoveAt(pickIndex);
        }

        // The first piece is always a block, so it gets the fixed mix length too.
        finalChoices[0].tilesZ = blockLenForMix;
        StageData[] rval = finalChoices[0].Build(money, level);
        // Turns the cell count into a row count, at three cells per row. For example, a 30-cell
        // block gives 10 rows, so the next piece starts at z = 10 * tileSize.
        int prevLen = rval.Length / 3;

        for (int i = 1; i < finalChoices.Count; i++)
        {
            bool isConnection = false;

            // A piece counts as a connection only if it is the same object as an entry in
            // connections. Connections keep their own tilesZ.
            if (connections.Length != 0)
            {
                foreach (Blueprint bp in connections)
                {
                    if (bp == finalChoices[i])
                        isConnection = true;
                }
            }

            if (!isConnection)
                finalChoices[i].tilesZ = blockLenForMix;

            StageData[] nextCells = finalChoices[i].Build(money, level);
            StageData[] merged = new StageData[rval.Length + nextCells.Length];

            for (int j = 0; j < rval.Length; j++)
                merged[j] = rval[j];

            for (int j = 0; j < nextCells.Length; j++)
            {
                merged[rval.Length + j] = nextCells[j];

                if (nextCells[j] != null)
                {
                    // Null cells are skipped. The offset is the total row count of everything
                    // merged before this piece.
                    nextCells[j].AddToInitialPos(new Vector3(0, 0, prevLen * StageMotherSystem.tileSize));
                }
            }

            rval = merged;
            prevLen = rval.Length / 3;
        }

        return rval;
    }
}
