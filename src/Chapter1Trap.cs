/*
 * A one-shot trap with three states. At start the trapdoors are moved 12 units below their placed
 * position. When the main player enters the trigger in state 0, the animator opens and the box
 * collider is disabled, so the trap can't fire again. In state 1, it waits each frame until
 * MainPlayer.IsSLiza() returns true, then triggers the break-free animation and moves to state 2.
 * FlagChapter1Complete passes the end of chapter 1 on to ChapterSystem.
 */
using UnityEngine;
using UnityEngine.Playables;

public class Chapter1Trap : MonoBehaviour
{
    public Transform trapdoors;
    public GameObject blocker;
    Vector3 doorsTrapPos;
    PlayableDirector director;
    public Animator animator;

    int state;

    bool trapped;

    // Start is called before the first frame update
    void Start()
    {
        doorsTrapPos = trapdoors.position;

        trapdoors.position = doorsTrapPos - Vector3.up * 12;
        director = GetComponent<PlayableDirector>();
    }

    // Update is called once per frame
    void Update()
    {
        if(state==1)
        {
            if (MainPlayer.IsSLiza())
            {
                animator.SetTrigger("setBreakFree");
                state = 2;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == MainPlayer.instance.gameObject)
        {
            if(state==0)
            {
                animator.SetTrigger("setOpen");
                GetComponent<BoxCollider>().enabled = false;
                state = 1;
            }
        }
    }

    public void FlagChapter1Complete()
    {
        ChapterSystem.FlagChapter1End();
    }
}
