/*
 * Watches for the player to enter a rectangle on the XZ plane centred on this transform.
 * bounds.width spans x and bounds.height spans z; the Rect's own position is ignored. On entry it
 * activates nestActor and disables this component so the check stops. For example, a width of 10
 * accepts x within ±5. The gizmo draws the same area.
 */
using UnityEngine;

public class NestAlley : MonoBehaviour
{
    public Rect bounds;
    public GameObject nestActor;

    // Update is called once per frame
    void Update()
    {
        CheckBounds();
    }

    void CheckBounds()
    {
        if(MainPlayer.instance)
        { 
            Vector3 playerPos = MainPlayer.instance.transform.position;
            Vector3 myPos = transform.position;
            if (
                    playerPos.z < myPos.z + bounds.height*0.5f &&
                    playerPos.z > myPos.z - bounds.height * 0.5f &&
                    playerPos.x < myPos.x + bounds.width * 0.5f &&
                    playerPos.x > myPos.x - bounds.width * 0.5f
                )
            {
                nestActor.SetActive(true);
                // Disabling stops Update, so activation happens only once.
                enabled = false;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(bounds.width, 1, bounds.height));
    }
}
