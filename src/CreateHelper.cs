/*
 * Spawns a copy of each object in objsToInstantiate at that object's own position, rotation and
 * parent, activates it, detaches it to the scene root and destroys it five seconds later.
 */
using UnityEngine;

public class CreateHelper : MonoBehaviour
{
    public GameObject[] objsToInstantiate;
    public bool fuckVelocity = true;
    public Vector3 fukVel = Vector3.up;
    public void TriggerCreateHelper()
    {
        foreach (GameObject item in objsToInstantiate)
        {
            GameObject g = Instantiate(item, item.transform.position, item.transform.rotation, item.transform.parent);
            Destroy(g, 5);
            g.SetActive(true);
            g.transform.SetParent(null);
            if(fuckVelocity)
            {
                // Requires a Rigidbody on each copy. The sideways term spreads the copies along
                // this helper's right axis.
                g.GetComponent<Rigidbody>().velocity = fukVel + (transform.right * zl.Utils.Random(-3, 3));
            }
        }
    }
}
