/*
 * A stage piece whose StageData carries no spawn rects of its own. AddItsSpawnPosses copies them
 * into another StageData instead. In city mode it destroys itself once the Scanwall passes its
 * marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfCleaningStageData : StageDataComponent
{
    public Transform deleteMeAfterThisPoint;
    internal override StageData Build()
    {
        
        StageData sd = new StageData();
        sd.typesAvailable = typesAvailable;
        sd.transformRef = this.transform;
        sd.gameObject = this.gameObject;
        // dontDestroyMeMother is set true here.
        sd.dontDestroyMeMother = true;
        return sd;
    }

    private void Update()
    {
        if (StageMotherSystem.CityMode)
        {
            // Needs Scanwall.instance whenever city mode is on.
            if (Scanwall.instance.transform.position.z > deleteMeAfterThisPoint.position.z)
            {
                Destroy(this.gameObject);
            }
        }
    }

    internal void AddItsSpawnPosses(StageData target)
    {
        // Creates the target list when it is missing, then appends copies so the two StageData
        // never share rect objects.
        if (target.spawnRects == null)
            target.spawnRects = new List<BoundsCoord>();

        foreach(BoundsCoord bc in this.spawnRects)
        {
            target.spawnRects.Add(bc.GetCopy());
        }
    }
}
