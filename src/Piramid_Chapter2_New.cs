/*
 * Runs a pyramid room event. The first trigger entry starts the room animation and shows the
 * pre-door, and a container press advances the animator once the state allows it. InitPart2 ends
 * the SLIZA form, flags chapter 2 as done and starts teleporting the player.
 */
using UnityEngine;

public class Piramid_Chapter2_New : MonoBehaviour
{
    public GameObject predoor;
    public GameObject teleporter;

    bool dormant = true;
    int state = -1;

    public Animator chapter2Animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    float tome;
   
    // Update is called once per frame
    void Update()
    {
        tome -= Time.deltaTime;
        if (state == 0 && !chapter2Animator.GetCurrentAnimatorStateInfo(0).IsName("CHAT_INTRO") && tome < 0)
            state = 1;
    }

    /// <summary>
    /// Acts only while state is 1 and moves it to 2, so repeated presses fire the animator trigger
    /// only once.
    /// </summary>
    public void PlayerPressedContainer()
    {
        if(state == 1)
        {
            
            state = 2; chapter2Animator.SetTrigger("PlayerPressedContainer");
            Debug.LogError("CLOSE SLIZA MODE IF ITS ON!!!");
          
        }
    }

    void InitPart2()
    {
        Debug.Log("part 2 start!");
        MainPlayer.instance.TerminateSLIZA();
        ChapterSystem.FlagChapter2End();        
        ActorPlayerStub.GetMainPlayer().InitTeleporterSequence();
    }

    public void OnTriggerEnter()
    {
        // dormant makes the room start only on the first entry.
        if (dormant == true)
        {
            tome = 2.0f;
            dormant = false;
            state = 0; chapter2Animator.SetTrigger("PlayerEnteredRoom");
            predoor.SetActive(true);

        }
    }

}
