/*
 * Hands out reusable GameObjects loaded from Resources paths. GeneralPool keeps one PoolData per
 * path string, creating it on first request, and reparents each returned object under itself.
 * PoolData is a fixed ring of 64 slots that instantiates lazily and cycles through slots in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralPool : MonoBehaviour
{
    public GameObject damageNumberPrefab;
    Dictionary<string, PoolData> pool = new Dictionary<string, PoolData>();
    public ArmorPiece[] skeletonMesh;
    public static GeneralPool instance;

    private void Awake()
    {
        // Only the first pool to wake becomes the shared instance.
        if (instance == null)
            instance = this;   
    }

    public static GameObject CreateObj(string resourcesAddress)
    {
        if(!instance.pool.ContainsKey(resourcesAddress))
        {
            PoolData pd = new PoolData(resourcesAddress);
            instance.pool.Add(resourcesAddress, pd);
        }

        GameObject g = instance.pool[resourcesAddress].GetPooledFella();
        g.transform.parent = instance.transform;
        return g;
    }

    void Start()
    {        
    }
    public static void Update()
    {
    }
} 

public class PoolData
{
    public string resourceRef;
    public GameObject[] poolList = new GameObject[64];
    public int lastIndex = 0;

    public PoolData(string resourcePath)
    {
        resourceRef = resourcePath;
    }

    internal GameObject GetPooledFella()
    {
        // The index is advanced before use, so the first call fills slot 1 and slot 0 is reached
        // only after wrapping. After 64 calls the oldest object is reactivated and returned again,
        // whatever state it is in.
        lastIndex++;
        if (lastIndex >= poolList.Length)
            lastIndex = 0;

        if (poolList[lastIndex] == null)
            poolList[lastIndex] = Object.Instantiate(Resources.Load(resourceRef) as GameObject);

        poolList[lastIndex].SetActive(true);
        return poolList[lastIndex];
    }
}
