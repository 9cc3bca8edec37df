/*
 * Runs the chapter 3 pyramid event from the saved alien kill count. Entering the trigger maps that
 * count onto one of triggersToAlienKills, and the last trigger also drops the forcefield and
 * starts an ambush. Update then waits until every listed enemy is dead or gone, which enables the
 * bakeneko pickup. Capturing it plays an animation whose completion flags the chapter end and
 * marks the bakeneko as present on the player. state runs -1, 0, 12, 1, 2 in that order.
 */
using UnityEngine;

public class Piramid_Chapter3 : MonoBehaviour
{
    public const string alienKillTag = "C3AK";

    public GameObject forcefield_overall;
    public GameObject ambushObject;
    public GameObject bakenegoTriggerObj;
    public GameObject bakenekoTrapped;
    public GameObject backdoor;
    public Animator animator;
    int state = -1;
    public Actor[] enemies;
    public string[] triggersToAlienKills;
    public int maxAlienKills = 24;

    public int debugTestKills;

    void OnEnable()
    {
        ambushObject.SetActive(false);
        forcefield_overall.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(state == 12)
        {
            int survivingAliens = 0;
            for (int i = 0; i < enemies.Length; i++)
            {
               // Null entries count as dead, so destroyed enemies do not block the release.
               if(enemies[i] != null)
                {
                    if(enemies[i].IsAlive())
                    {
                        survivingAliens++;
                    }
                }
            }

            if(survivingAliens == 0)
            {
                ReleaseBakeneko();
            }
        }
    }

    /// <summary>
    /// In the editor, debugTestKills is written under the kill key first, so the trigger index can
    /// be tested without playing the fight.
    /// </summary>
    public void OnTriggerEnter()
    {
        if(Application.isEditor)
        {
            CurrentSaveData.AddInt(alienKillTag, debugTestKills);
        }
       

        backdoor.SetActive(true);
        if (state == -1)
        {
            state = 0;
            int killCur = CurrentSaveData.GetInt(alienKillTag, 0);
            float factorOfprogress = ((killCur + 0f) / (maxAlienKills + 0f));
            // Example: 12 kills of 24 with four triggers gives 0.5 * 4 = 2, so trigger index 2.
            // With 18 or more kills the result is 3, the last index, which starts the ambush.
            // Counts above maxAlienKills are clamped to the last trigger.
            int indexOfTrigger = Mathf.FloorToInt(factorOfprogress * triggersToAlienKills.Length);
            if(indexOfTrigger >= triggersToAlienKills.Length - 1)
            {
                indexOfTrigger = triggersToAlienKills.Length - 1;
                SetupAmbush();
            }
            animator.SetTrigger(triggersToAlienKills[indexOfTrigger]);
        }

    }

    void ReleaseBakeneko()
    {
        state = 1;
        bakenegoTriggerObj.SetActive(true);
    }

    public void TeleportPlayerBack()
    {
        ActorPlayerStub.GetMainPlayer().InitTeleporterSequence();
    }

    void SetupAmbush()
    {
        forcefield_overall.SetActive(false);
        ambushObject.SetActive(true); state = 12;
    }

    public void BakenekoCaptured()
    {
        if(state != 1)
        {
            return;
        }
        state = 2;
        bakenegoTriggerObj.SetActive(false);
        animator.SetTrigger("Capture");
    }

    public void CaptureAnimationComplete()
    {
        bakenekoTrapped.SetActive(false);
        ChapterSystem.FlagChapter3End();
        MainPlayer.instance.SetBakenekoPresent(true);
    }
}
