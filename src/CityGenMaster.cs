/*
 * Builds a tilesX by tilesY grid of tile prefabs in Awake, laid out around the world origin. The
 * middle row is always street and every other tile is street or block on a 50/50 roll. Each
 * spawned tile is wrapped in a CityCluster and stored in a flat array.
 */
using UnityEngine;

/// <summary>
/// symbol for generating block after block after block of literal shit.
/// </summary>
public class CityGenMaster : MonoBehaviour
{
    public GameObject streetObj;
    public GameObject blockObj;

    public int tilesX = 64;
    public int tilesY = 64;
    public float tileSize = 8;
    private CityCluster[] cityClusters;

    //creates the whole city memory.
    void Awake()
    {
        cityClusters = new CityCluster[tilesX*tilesY];

       // Integer division halves the count first: 64 tiles of size 8 give an offset of -256, so x
       // runs from -256 to 248, while 5 tiles give -16 to 16.
       float offsetX = ((tilesX / 2) * -tileSize);
        float offsetY = ((tilesY / 2) * -tileSize);
        for (int i = 0; i < tilesX; i++)
        {
            for (int j = 0; j < tilesY; j++)
            {
                CityCluster c = new CityCluster();
                GameObject prefabToUse;
                // tilesY / 2 is already an integer, so the street row is 32 for 64 rows and 2 for
                // 5 rows.
                if (j == Mathf.RoundToInt(tilesY / 2))
                {
                    prefabToUse = streetObj;
                }
                else
                {
                    //random.
                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                    {
                        prefabToUse = streetObj;
                    }
                    else
                    {
                        prefabToUse = blockObj;
                    }
                }
                GameObject tile =Instantiate(prefabToUse);
                tile.transform.position=  new Vector3(offsetX + (i * tileSize), 0, offsetY + (j * tileSize));
                c.clusterObjRef = tile;
                // Row-major index: tile (i, j) lands at tilesX*j + i, so in a 64-wide grid (3, 2)
                // lands at 131.
                cityClusters[(tilesX*j) + i]=c;
               
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}


public class CityCluster
{
    public GameObject clusterObjRef;
}
