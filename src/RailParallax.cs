/*
 * Builds a scrolling rail from one piece. Start clones it numObjs times, spaced objLength apart
 * behind the original, and UpdateSpeed moves every piece along its forward axis by speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RailParallax : MonoBehaviour
{
    public GameObject railObject;
    public int numObjs = 20;
    public float objLength = 8f;
    float lastPos;
    List<GameObject> railObjs = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        railObjs.Add(railObject);
        lastPos = railObject.transform.position.z;
        for (int i = 0; i < numObjs; i++)
        {
            GameObject n = Instantiate(railObject);
            n.transform.parent = railObject.transform.parent;
            n.transform.rotation = railObject.transform.rotation;
            n.transform.position = railObject.transform.position - (n.transform.forward * (i + 1)) * objLength;
            railObjs.Add(n);
        }
    }

    public void UpdateSpeed(float speed)
    {
        foreach (var item in railObjs)
        {
            
            item.transform.position = item.transform.position + (item.transform.forward * speed);

            // lastPos is the original piece's starting z. A piece that passes below it is moved
            // back along its forward axis by railObjs.Count * objLength, the chain's length, for
            // example 21 * 8 = 168 units with the defaults.
            if(item.transform.position.z < lastPos)
            {
                item.transform.position = item.transform.position - (item.transform.forward * railObjs.Count) * objLength;
            }
        }
    }
}
