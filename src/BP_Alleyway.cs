/*
 * Fills an alley tile grid with child stage data. Rows whose first column is a viaduct become
 * checkpoint crossings. Other rows get alley buildings on every column but the second. Every tile
 * outside the second column gets copies of the blank object's spawn rectangles.
 */
using System.Collections.Generic;
using UnityEngine;

public class BP_Alleyway : BP_Filler {

	public StageData[] alleyBuildings;
	public StageDataComponent alleyNests;
	public StageDataComponent blankObjRef;
	public GameObject skyPass;
	public GameObject[] horizCheckpoints;
	/// <summary>
	/// Per-row flag, 1 for a viaduct crossing and -1 otherwise; the fixed size means tilesZ may not
	/// exceed 666.
	/// </summary>
	private int[] clearedHoriz = new int[666];

    public override void FillIt(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode) {

		int bottomRange = Mathf.RoundToInt(tilesZ * 0.2f);
		int topRange = Mathf.RoundToInt(tilesZ * 0.8f);
		int vertDecider = zl.Utils.Random(bottomRange, topRange);

		for (int i = 0; i < tilesZ; i++) {
			clearedHoriz[i] = -1;
        }

		for (int zz = 1; zz < tilesZ - 1; zz++) {
			// Reads column 0 of row zz; the first and last rows are never marked.
			if (from[tilesX * zz] == Blueprint.CODE_VIADUCT) {
				clearedHoriz[zz] = 1;
			}
		}

		for (int zz = 0; zz < tilesZ; zz++) {
			for (int xx = 0; xx < tilesX; xx++) {
				// DIrt passthrough
				if (xx == 1) {
					continue;
                }
				StageData sdTile = stageData[tilesX * zz + xx];
				StageData sdNew = new StageData();
				sdNew.CopyFrom(alleyBuildings[0]);

				// Crossing rows get a checkpoint prefab in column 0 only, and no building in their
				// other columns.
				if (xx == 0 && clearedHoriz[zz] > 0) {
					StageData slot = new StageData();
					slot.childStageData = new List<StageData>();
					slot.prefabLink = horizCheckpoints[zl.Utils.Random(0, horizCheckpoints.Length)];
					SelfCleaningStageData sCSD = slot.prefabLink.GetComponent<SelfCleaningStageData>();
					if (sCSD) {
						sCSD.AddItsSpawnPosses(slot);
					}
					slot.typeID = 0;
					slot.AddLocalPosCoords(Vector3.zero);
					if (sdTile.childStageData == null) {
						sdTile.childStageData = new List<StageData>();
					}
					sdTile.AddChild(slot);
                } else if (clearedHoriz[zz] < 0) {

					sdNew.typeID = 0;
					if (sdTile.childStageData == null) {
						sdTile.childStageData = new List<StageData>();
					}
					sdTile.AddChild(sdNew);
					Vector3 deltaPos = new Vector3(0, 0, 0);
					if (xx == 0) {
						// Column 0 buildings are turned 180 degrees to face the other side.
						sdNew.SetRot(180f);
						sdNew.AddLocalPosCoords(deltaPos);
					} else {
						sdNew.AddLocalPosCoords(-deltaPos);
					}

					// About one building in five also gets a nest placed 9 units along X.
					if (zl.Utils.Random(0.0f, 1.0f) < 0.2f && alleyNests != null) {
						AddStageDataComponent(sdNew, alleyNests, new Vector3(9f, 0f, 0f));
					}
				}

				
				foreach (BoundsCoord bc in blankObjRef.spawnRects) {
					sdTile.spawnRects.Add(new BoundsCoord(bc));
				}

			}
		}
	}
}
