/*
 * Fetches the NavMeshSurface on its GameObject in Awake; Update does nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class NMS_Extras : MonoBehaviour
{
    NavMeshSurface nms;
    private void Awake()
    {
        nms = GetComponent<NavMeshSurface>();
    }

    void Update()
    {
        
    }
}
