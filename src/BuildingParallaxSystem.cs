/*
 * Keeps background scenery moving with a tracked center point along z. UpdateCenterPos sets that
 * point, and each Update recycles parallax copies that fall behind it, moves the always-far
 * transform to the farthest z reached, and keeps two other transforms at fixed z offsets.
 * ParallaxObject owns the evenly spaced copies of one scenery object.
 */
using UnityEngine;

public class BuildingParallaxSystem : MonoBehaviour
{
    public ParallaxObject[] parallaxObjects;
    public Vector3 updatePos = Vector3.zero;
    public Transform alwaysFarTransform;
    float farthestDistance;
    public static BuildingParallaxSystem instance;
    public Transform leaveMeeee;
    public Transform moveWithPlayerOnZAxis;
    float leaveMeeOffset;
    float moveWithPlayerOffset;

    void Start()
    {
        InitSystem();
        // instance is assigned here, so UpdateCenterPos needs this Start to have run.
        instance = this;
    }

    private void InitSystem()
    {
        foreach (ParallaxObject item in parallaxObjects)
        {
            item.Init(transform);
        }
    }
    bool firstUpdate = true;
    // Update is called once per frame
    void Update()
    {
        // Only forward progress moves the far transform; moving back leaves it in place.
        if (updatePos.z > farthestDistance)
        {
            farthestDistance = updatePos.z;
            UpdateAlwaysFarTransform(farthestDistance);
        }
        foreach (ParallaxObject item in parallaxObjects)
        {
            item.Update(updatePos);
        }
        if (firstUpdate)
        {
            firstUpdate = false;
            // Offsets are captured on the first Update so later frames keep the layout the scene
            // started with.
            leaveMeeOffset = leaveMeeee.transform.position.z - updatePos.z;
            if (moveWithPlayerOnZAxis)
            {
                moveWithPlayerOffset = moveWithPlayerOnZAxis.position.z - updatePos.z;
            }
        }
        Vector3 pos = leaveMeeee.transform.position;
        pos.z = transform.position.z + leaveMeeOffset;
        leaveMeeee.transform.position = pos;
        if (moveWithPlayerOnZAxis)
        {
            Vector3 posP = moveWithPlayerOnZAxis.position;
            posP.z = moveWithPlayerOffset + updatePos.z;
            moveWithPlayerOnZAxis.position = posP;
        }
    }

    bool firstFarTransformUpdate = true;
    float farTransformOffset;
    private void UpdateAlwaysFarTransform(float farthestDistance)
    {
        if (firstFarTransformUpdate)
        {
            // The far transform's starting z is kept as an offset added to the farthest z reached.
            farTransformOffset = alwaysFarTransform.transform.position.z;
            firstFarTransformUpdate = false;
        }
        Vector3 pos = alwaysFarTransform.transform.position;
        pos.z = farthestDistance + farTransformOffset;
        alwaysFarTransform.transform.position = pos;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.75f);
        Gizmos.DrawSphere(updatePos, 5f);
        foreach (ParallaxObject item in parallaxObjects)
        {
            if (item.parallaxObject != null)
            {
                Gizmos.color = new Color(1f, 1f, 0f, 0.75f);
                Gizmos.DrawSphere(item.parallaxObject.transform.position, item.size);
                Gizmos.color = new Color(1f, 1f, 1f, 0.75f);
                Gizmos.DrawSphere(item.parallaxObject.transform.position + transform.forward * (item.size+ item.varDis.x), item.varDis.x);
            }
        }
    }

    internal static void UpdateCenterPos(Transform centerTransform)
    {
        instance.updatePos = centerTransform.position;
    }
}

[System.Serializable]
public class ParallaxObject
{
    public GameObject parallaxObject;
    GameObject[] elements;
    public float size;
    public int copiesAhead;
    public Vector2 varDis;
    Vector3 startPos;
    int latestIndex;

    internal void Init(Transform p)
    {
        // Slot 0 holds the scene object itself; the rest are copies parented to the system.
        elements = new GameObject[copiesAhead];
        elements[0] = parallaxObject;
        startPos = elements[0].transform.position;
        for (int i = 1; i < copiesAhead; i++)
        {
            var copy = Object.Instantiate(parallaxObject);
            elements[i] = copy;
            copy.transform.parent = p;
            SetAhead(i);
        }
        latestIndex = copiesAhead - 1;
    }

    private void SetAhead(int elementIndex)
    {
        latestIndex++;
        // Copies are spaced size * 2 apart along the parent's forward; for example, size 10 and
        // copiesAhead 4 put copies at 20, 40 and 60, and the next recycle goes to 80.
        elements[elementIndex].transform.position = startPos + parallaxObject.transform.parent.transform.forward * (latestIndex * size * 2f);
    }

    public void Update(Vector3 pos)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            // An element more than 48 units behind the center on world z jumps ahead of the newest
            // copy.
            if (elements[i].transform.position.z < pos.z - 48f)
            {
                SetAhead(i);
            }
        }
    }
}
