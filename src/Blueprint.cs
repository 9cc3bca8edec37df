/*
 * Base for level generators: it holds the grid size, 3 by 16 by default, and the shared cell
 * codes; Build returns null unless a subclass overrides it.
 */
using UnityEngine;
using zl;

public class Blueprint : MonoBehaviour
{
    public int tilesX = 3;
    public int tilesZ = 16;

    public virtual StageData[] Build(float money = 0, int level = 0)
    {
        return null;
    }

    public static int CODE_ROAD = 0;
    public static int CODE_BUILDING = 1;
    public static int CODE_ALLEY = 6;
    public static int CODE_VIADUCT = 12;

}
