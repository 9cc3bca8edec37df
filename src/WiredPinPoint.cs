using UnityEngine;

public class WiredPinPoint : MonoBehaviour
{
    public Transform other;
    LineRenderer lr;
    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        lr.SetPosition(0,this.transform.position);
        lr.SetPosition(1,other.position);
    }
}
