/*
 * Builds child StageData entries under a parent stage cell, each rotated 180 degrees from the
 * parent. FillIt is an empty hook for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class BP_Filler : MonoBehaviour
{
    public virtual void FillIt(int[] from, StageData[] stageData, int tilesX, int tilesZ, int areaCode) { }

    public void AddGameObject(StageData sd, GameObject gameObject)
    {
        StageData sd2 = new StageData();
        sd2.prefabLink = gameObject;
        sd2.typeID = 0;
        // A parent rotValue of 90 passes 270 to SetRot.
        sd2.SetRot(sd.rotValue + 180);
        sd2.AddLocalPosCoords(Vector3.zero);

        // Creates the child list first so AddChild always gets an existing list.
        if (sd.childStageData == null) { sd.childStageData = new List<StageData>(); }

        sd.AddChild(sd2);
        Debug.Log("adding " + gameObject);

    }

    /// <summary>
    /// localPos defaults to the zero vector.
    /// </summary>
    public void AddStageDataComponent(StageData sd, StageDataComponent sdc, Vector3 localPos = new Vector3())
    {
        StageData sd2 = new StageData();
        // Links this filler's own GameObject, not a prefab; typeID -1 sets it apart from
        // AddGameObject's 0.
        sd2.prefabLink = this.gameObject;
        sd2.typeID = -1;
        sd2.SetRot(sd.rotValue + 180);
        sd2.AddLocalPosCoords(localPos);
        sd2.typesAvailable = sdc.typesAvailable;

        if (sd.childStageData == null) { sd.childStageData = new List<StageData>(); }

        sd.AddChild(sd2);

    }

}
