/*
 * When the main player touches a pickup, it destroys its parent and grants health, armour or ammo
 * of its type, in the amount given by quantity. It also removes itself once it falls below
 * MainCore.killHeight, and it shows as a tinted sphere in the Scene view.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
    public Element type;
    public int quantity = 25;
    Transform t;
	// Use this for initialization
	void Start () {
        // Enlarges the trigger box to 3 units per side in local space.
        GetComponent<BoxCollider>().size = Vector3.one * 3;
        t = transform;
    }
	
	// Update is called once per frame
	void Update () {
        if (t.position.y < MainCore.killHeight)
            Destroy(transform.parent.gameObject);
	}

    private void OnTriggerEnter(Collider other)
    {
        if (MainPlayer.instance.gameObject == other.gameObject)
        {
            // Destroy takes effect at the end of the frame, so the grant below still runs.
            Destroy(transform.parent.gameObject);
            if (type == Element.health)
            {
                other.gameObject.GetComponent<ActorPlayerStub>().GetPickupHealth(quantity);
            }
            else if (type == Element.armor)
            {
                other.gameObject.GetComponent<ActorPlayerStub>().GetPickupArmor(quantity);
            }
            else
                other.gameObject.GetComponent<ActorPlayerStub>().GetAmmo(type, quantity);
        }
    }
    private void OnDrawGizmos()
    {
        if (type == Element.health)
            Gizmos.color = Color.green;
        else if (type == Element.armor)
            Gizmos.color = Color.blue;
        else
            Gizmos.color = Color.grey;
        Color c = Gizmos.color;
        // The gizmo is green, blue or grey at one-eighth opacity.
        c.a = 0.125f;
        Gizmos.color = c;
        Gizmos.DrawSphere(transform.position, 1.25f);
    }
}
