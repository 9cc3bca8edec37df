/*
 * Builds a city-block layout as a tilesX by tilesZ grid of StageData. First it fills an integer
 * code grid: row 0 is road, columns 0 and 2 are road, and other cells are randomly road or
 * building. Column-1 buildings then turn one side column into alley in that row. Road cells filled
 * by the road tileset are positioned in place. Remaining cells are created from listRoads,
 * firstFuk, listAlts or listBuildings, and buildings get a typeID from their vertical neighbours.
 * An optional alley tileset pass runs last.
 */
using UnityEngine;

public class CityBlockAlley : Blueprint
{
	public BuildingSetData[] listBuildings;
	public StageData[] listRoads;
	public StageData[] listAlts;
	public StageData firstFuk;
	public BP_Alleyway tilesetAlleys;
 /// <summary>
 /// Cell codes stored row-major: cell (u, i) sits at tilesX*i+u, and row i runs along z.
 /// </summary>
 private int[] preStageData;
	/// <summary>
	/// Per-cell index into listBuildings, copied down each vertical run of equal cells so one run
	/// uses one entry.
	/// </summary>
	private int[] cellSetIndex;

	
 public BP_SquareTile tileSetRoads;
 
	public override StageData[] Build(float money, int level)
 {
  float tileWidth = StageMotherSystem.tileSize;
  preStageData = new int[tilesX * tilesZ];
  StageData[] returnData = new StageData[tilesX * tilesZ];
  int yy = 0;
  // Integer division centres the grid. For example, tilesX 3 gives startX = -tileWidth, so the
  // columns sit at -w, 0 and w.
  float startX = (tilesX / 2) * -tileWidth;
  float startY = 0f;


		// Chooses which side column becomes alley, and swaps typeIDs 1 and 2 for the ends of
		// building runs.
		bool flip = Random.Range(0f,1f) > 0.5f;
  
  for (int i = yy; i < yy + tilesZ; i++)
  {
   for (int u = 0; u < tilesX; u++)
   {
    if (i == yy)
    {
preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
     continue;
    }
    
    
    
    
				// Both branches write road, so columns 0 and 2 are road in every row whatever flip
				// is.
				if(u == 0){
				
				if(!flip){
preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
				}else{
				
    preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
				}
				
				}else if(u == 2){
				
				if(flip){
preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
				}else{
				
    preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
				}
				
				}else{
				
				// Inner cells become road with a chance of about one third, otherwise building.
				if(Random.Range(0f,1f) > 0.666f){
    preStageData[tilesX*i+u] = Blueprint.CODE_ROAD;
				}else{
    preStageData[tilesX*i+u] = Blueprint.CODE_BUILDING;
				}
				
				}
   }
  }
  
  for (int u = 0; u < tilesX; u++){
  
  preStageData[0+u] = Blueprint.CODE_ROAD;
  
  }

  for (int i = yy; i < yy + tilesZ; i++)
  {
   for (int u = 0; u < tilesX; u++)
   {
    // Where column 1 is a building, the side column picked by flip becomes alley in that row
    // (column 2 when flip is false). This assumes at least three columns.
    if (u == 1)
    {
     if(preStageData[tilesX*i+u] == Blueprint.CODE_BUILDING){
							
							if(!flip){
								preStageData[tilesX*i+2] = Blueprint.CODE_ALLEY;
							}else{
								preStageData[tilesX*i+0] = Blueprint.CODE_ALLEY;
							}
						}
     
    }
   }
  }
  
  // Any cell this call fills is later only positioned and LateInit'd, not rebuilt.
  tileSetRoads.FillIt(preStageData, returnData, tilesX, tilesZ, Blueprint.CODE_ROAD);

  
  cellSetIndex = new int[preStageData.Length];
  for (int i = yy; i < yy + tilesZ; i++)
  {
   for (int u = 0; u < tilesX; u++)
   {
    bool topThing = false;
    
    // A building cell starts a run when it is in row 0 or differs from the cell in the row before.
    // Only such cells draw a fresh random index; others copy the index from the row before.
    if(i > 0)
    if (preStageData[tilesX * (i-1) + u] != preStageData[tilesX * i + u]){//This computes the top thing
     topThing = true;
    }
				
				if(i == 0)
				topThing = true;
    
    if(preStageData[tilesX * i + u] != Blueprint.CODE_BUILDING){
     topThing = false;
    }
    
    if(topThing){
     int newIndex;
				
				if(preStageData[tilesX * i + u] == Blueprint.CODE_BUILDING)
     newIndex = Random.Range(0, listBuildings.Length);
				else
     newIndex = 0;
					
     cellSetIndex[tilesX * i + u] = newIndex;
    }else{
     // In row 0 this index is negative, so the cell keeps 0.
     int newIndex = tilesX * (i-1) + u;
        if(newIndex >= 0) 
        cellSetIndex[tilesX * i + u] = cellSetIndex[newIndex];
    }


   }
  }
  
  for (int i = yy; i < yy + tilesZ; i++)
  {
   for (int u = 0; u < tilesX; u++)
   {
				if(returnData[tilesX * i + u] != null){//Main tile plugged before
					returnData[tilesX * i + u].SetInitialPos(new Vector3(startX + (u * tileWidth), 0, startY + i * tileWidth));
 					returnData[tilesX * i + u].LateInit(StageMotherSystem.mainStageData, u, i);
				}
				else if(preStageData[i * tilesX + u] == 	Blueprint.CODE_ROAD || preStageData[i * tilesX + u] == 	Blueprint.CODE_ALLEY){ //Is road
    returnData[tilesX * i + u] = new StageData();
    returnData[tilesX * i + u].father = StageMotherSystem.mainStageData;
    
    int index = 0;
    returnData[tilesX * i + u].CopyFrom(listRoads[index]); //Main road tile

				if(u == 1 && i == 0 && firstFuk != null){ //Replaces first road tile with first fuk
     returnData[tilesX * i + u] = new StageData();
     returnData[tilesX * i + u].father = StageMotherSystem.mainStageData;
					returnData[tilesX * i + u].CopyFrom(firstFuk);
				}	
					
    returnData[tilesX * i + u].typeID = index;
    // True for columns with lower u than the middle. With tilesX 3, RoundToInt gives 1, so only
    // column 0 qualifies.
    returnData[tilesX * i + u].isRight = u < Mathf.RoundToInt(tilesX / 2);
    returnData[tilesX * i + u].GetCoords(u, i);
    returnData[tilesX * i + u].SetInitialPos(new Vector3(startX + (u * tileWidth), 0, startY + i * tileWidth));
    
   }else{//Is a block
				
				bool blockFlip = flip;
				
    returnData[tilesX * i + u] = new StageData();
    returnData[tilesX * i + u].father = StageMotherSystem.mainStageData;
				
				int index = 0;
				// A cell that differs from both neighbours gets 0 and one that matches both gets
				// 3. A run end gets 1 or 2, swapped by flip; for example, with flip false the top
				// of a run gets 2. Cells in the first or last row keep 0, because every test needs
				// both neighbours.
				if((i-1 >= 0 && !TilesEqual(u,i-1, u,i)) && (i+1 < tilesZ && !TilesEqual(u,i+1, u,i))){
				index = 0;
				}else if((i+1 < tilesZ && !TilesEqual(u,i, u,i+1)) && (i-1 >= 0 && TilesEqual(u,i, u,i-1))){ 
				if(blockFlip)
				index = 2;
				else
				index = 1;
				}else if((i-1 >= 0 && !TilesEqual(u,i, u,i-1)) && (i+1 < tilesZ && TilesEqual(u,i, u,i+1))){ 
				if(blockFlip)
				index = 1;
				else
				index = 2;
				}else if((i-1 >= 0 && TilesEqual(u,i, u,i-1)) && (i+1 < tilesZ && TilesEqual(u,i, u,i+1))){ 

				index = 3;
				}
				
				if(preStageData[i * tilesX + u] == Blueprint.CODE_ROAD){
    returnData[tilesX * i + u].CopyFrom(listAlts[cellSetIndex[tilesX * i + u]]);
				}else{
					// Copies the listBuildings entry chosen for this cell's run through
					// cellSetIndex.
					returnData[tilesX * i + u].CopyFrom(listBuildings[cellSetIndex[tilesX * i + u]].sData);
				}
    returnData[tilesX * i + u].typeID = index;
    returnData[tilesX * i + u].isRight = blockFlip;
    returnData[tilesX * i + u].GetCoords(u, i);
    returnData[tilesX * i + u].SetInitialPos(new Vector3(startX + (u * tileWidth), 0, startY + i * tileWidth));
   }
   }
  }

  
  // Optional second tileset pass over the already filled returnData.
  if(tilesetAlleys){
tilesetAlleys.FillIt(preStageData, returnData, tilesX, tilesZ, Blueprint.CODE_ROAD);
  }
  return returnData;
 }
 
	
	bool MatchesPattern(int[] pattern, int y){
		for(int i = 0; i < pattern.Length; i++){
			if(pattern[i] != 2){
				int cX = pcx[i];
				int cY = y + pcy[i];
				if(pattern[i] != preStageData[tilesX * cY + cX]){
					return false;
				}
			}
		}
		
		return true;
	}
	bool IsBuilding(int x, int y){
					return preStageData[tilesX*y+x] == Blueprint.CODE_BUILDING;
	}
	
	/// <summary>
	/// Compares the codes of two cells given as (column, row); callers check row bounds first.
	/// </summary>
	bool TilesEqual(int x1, int y1, int x2, int y2){
		return preStageData[tilesX*y2+x2] == preStageData[tilesX*y1+x1];
	}
	bool[] coordsP1 = {false, false, true, true, true, true, true, true, false, true, true, true, true, false, true, false};
	bool[] coordsP2 = {true, false , false, true, true, true, true, true, false, true, true, true, true, false, true, false};
	int[] p1 = {0, 2, 0, 1, 1, 2};
	int[] p2 = {0, 2, 0, 1, 0, 2};
	int[] p3 = {1, 2, 0, 1, 0, 2};
	int[] p4 = {1, 2, 0, 1, 1, 2};
	
	
	int[] p5 = {2, 0, 1, 0, 2, 1};
	int[] p6 = {2, 0, 1, 0, 2, 0};
	int[] p7 = {2, 1, 1, 0, 2, 0};
	int[] p8 = {2, 1, 1, 0, 2, 1};	
	
		int[] p9 = {0, 0, 0, 0, 1, 1};
		int[] p10 = {1, 1, 0, 0, 0, 0};
	int[] p11 = {1, 1, 0, 0, 1, 1};
		int[] p12 = {1, 1, 0, 0, 1, 0};
		int[] p13 = {1, 1, 0, 0, 0, 1};
		int[] p14 = {0, 1, 0, 0, 1, 1};
		int[] p15 = {1, 0, 0, 0, 1, 1};
		int[] p16 = {0, 0, 0, 0, 0, 0};
	
		int[] p17 = {0, 0, 0, 0, 1, 0};
		int[] p18 = {0, 0, 0, 0, 0, 1};
		int[] p19 = {1, 0, 0, 0, 0, 0};
		int[] p20 = {0, 1, 0, 0, 0, 0};	
	
	int[] pcx = {0, 2, 0, 2, 0, 2};
	int[] pcy = {1, 1, 0, 0, -1, -1};
 int GetRoadIndex(int y)
 {
  int[][] patterns = {p1, p2, p3, p4, p5, p6, p7, p8,p9, p10, p11, p12, p13, p14, p15, p16, p17, p18, p19, p20};
		
		if(y == 0)return 0;
		if(y >= tilesZ - 1)return 0;
  
  for (int i = 0; i < patterns.Length; i++)
  {
   if(MatchesPattern(patterns[i], y))return i + 1;
  }
		
		
		
  return 0;
 }


}
