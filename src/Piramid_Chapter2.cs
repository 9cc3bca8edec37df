/*
 * Runs a staged room sequence through state -1 (dormant), 0 (intro), 1 (container active) and 2
 * (done). Entering the trigger starts the intro. Update moves to stage 1 once two seconds have
 * passed and the animator has left CHAT_INTRO, which shows the container ball. Pressing the
 * container then ends SLIZA mode and flags the chapter's end.
 */
using UnityEngine;

public class Piramid_Chapter2 : MonoBehaviour
{
    public GameObject predoor;
    public GameObject teleporter;
    public GameObject containerBall;
    public Animator chapter2Animator;
    private bool dormant = true;

    private float tome;
    private int state = -1;

    void Start()
    {
        containerBall.SetActive(false);
    }

    void Update()
    {
        tome -= Time.deltaTime;
        if(state == 0 && !chapter2Animator.GetCurrentAnimatorStateInfo(0).IsName("CHAT_INTRO") && tome < 0) {
            InitPart2();
        }
    }

    public void PlayerPressedContainer() {
        // Only accepted while the container is active, so repeated presses do nothing.
        if(state == 1) {
            state = 2;
            chapter2Animator.SetTrigger("PlayerPressedContainer");
            MainPlayer.instance.TerminateSLIZA();
            ChapterSystem.FlagChapter2End();
            Debug.LogError("CLOSE SLIZA MODE IF ITS ON!!!");
        }
    }

    void InitPart2() {
        Debug.Log("part 2 start!");
        containerBall.SetActive(true);
        state = 1;
    }

    public void OnTriggerEnter() {
        // dormant makes the room entry take effect only once.
        if (!dormant) return;
        tome = 2;
        dormant = false;
        state = 0;
        chapter2Animator.SetTrigger("PlayerEnteredRoom");
    }
}
