/*
 * A component that only holds a StageData reference for the object it sits on.
 */
using UnityEngine;

public class BuildingSetData : MonoBehaviour
{
    public StageData sData;
}
