/*
 * At start, casts rays up to 6 units to the right and left, from half a unit above this object, to
 * find the walls on each side. If both rays hit, it places the door at a random point along the
 * span. It then builds stretched fence segments on either side of a 1.2-unit door gap and destroys
 * the template objects. If either ray misses, nothing is built and the templates stay as they are.
 */
using UnityEngine;

public class ChainlinkFenceGen : MonoBehaviour
{
    public GameObject metalBar;
    public GameObject door;
    public GameObject fenceSprite;
    public GameObject fenceCollider;
    Vector3[] hits = new Vector3[2];
    bool first;

    // Start is called before the first frame update
    void Start()
    {
        float maxLen = 6;

        hits[0] = transform.position;
        hits[1] = transform.position;

        RaycastHit hit;

        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, transform.right, out hit, maxLen, LayerData.LayersToIgnoreGeneral()))
        {
            hits[0] = hit.point;
            // Both end points are flattened to this object's height, so the fence stays level even
            // where the ray hit a slope.
            hits[0].y = transform.position.y;
        }
        else return;

        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, -transform.right, out hit, maxLen, LayerData.LayersToIgnoreGeneral()))
        {
            hits[1] = hit.point;
            hits[1].y = transform.position.y;
        }
        else return;

        float maxDist = Vector3.Distance(hits[0], hits[1]);

        // For example, a 5-unit span gives an offset from 0 to 3.8. That leaves room for the
        // 1.2-unit door before hits[1].
        float doorOffset = zl.Utils.Random(0f, 1f) * (maxDist - 1.2f);

        door.transform.position = hits[0] - transform.right * (doorOffset + 0.075f);

        // A segment between the first wall and the door is made only if it would be longer than
        // 0.1, so no tiny stub is created.
        if (doorOffset > 0.1f)
            CreateFenceAt(hits[0], hits[0] - transform.right * doorOffset);

        // The second segment starts where the 1.2-unit door gap ends and runs to the other wall.
        CreateFenceAt(hits[0] - transform.right * (doorOffset + 1.2f), hits[1]);

        Destroy(metalBar);
        Destroy(fenceCollider);
        Destroy(fenceSprite);
    }

    void CreateFenceAt(Vector3 start, Vector3 end)
    {
        // These copies are made before Start destroys the templates. This method must run before
        // those Destroy calls.
        GameObject fence = Instantiate(fenceSprite, transform.parent);
        GameObject col = Instantiate(fenceCollider, transform.parent);

        if (first)
        {
            first = false;
            metalBar.transform.position = start;
        }
        else
            Instantiate(metalBar, transform.parent).transform.position = start;

        Instantiate(metalBar, transform.parent).transform.position = end;

        float dist = Vector3.Distance(start, end);
        Vector3 middle = (Vector3.Lerp(start, end, 0.5f));
        // Only the midpoint's x is used. The y and z are kept from the template's position.
        Vector3 ogpos = fenceSprite.transform.position;
        ogpos.x = middle.x;
        middle = ogpos;

        fence.transform.position = middle;
        col.transform.position = middle;

        var sr = fence.GetComponent<SpriteRenderer>();

        // The sprite width and the collider's x scale are both multiplied by the segment length.
        // So the templates are sized for one unit of fence.
        Vector2 sca = sr.size;
        sca.x = sr.size.x * dist;
        sr.size = sca;

        var s = col.transform.localScale;
        s.x = s.x * dist;
        col.transform.localScale = s;
    }

    void OnDrawGizmos()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Draws the span between the two wall hits for debugging. If Start bailed out early, both
        // points sit at this object's position.
        Debug.DrawLine(hits[0], hits[1], Color.grey, 0.2f);
    }
}
