/*
 * Turns the object each frame to face the same way as the camera, using the assigned camera or
 * else Camera.main. It can instead do this only once per enable.
 */
using UnityEngine;


public class Billboard : MonoBehaviour {
    public Camera m_Camera;

    private bool lookForMain;
    public float advanceTowardCamera;
    public bool updateJustOnce;
    private bool once;

    private void Awake()
    {
        if (m_Camera == null){
            lookForMain = true;
        }
        // Orienting once first makes transform.forward point back toward the camera, so the offset
        // moves the object nearer to it.
        if (advanceTowardCamera!= 0){
            Update();
            transform.position += transform.forward*advanceTowardCamera;
        }

        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    void Start () {

    }

    private void OnEnable()
    {
        once = false;
    }

    void Update(){
        if (once){
            return;
        }
        if (lookForMain){
            if (Camera.main){
                // Looking along the camera's back vector, not at the camera's position, keeps
                // every sprite parallel to the screen.
                transform.LookAt(transform.position + Camera.main.transform.rotation*Vector3.back, Camera.main.transform.rotation*Vector3.up);
            }
        }else{
            transform.LookAt(transform.position + m_Camera.transform.rotation*Vector3.back, m_Camera.transform.rotation*Vector3.up);
        }
        if (updateJustOnce){
            once = true;
        }
    }
}

/*
    Works with either m_Camera set by the user or just auto main camera
    Relies on fake -scale x axis as an easy switcher + compensator
*/
