/*
 * Drives a cat that appears only in chapter 4. Each frame it decides whether the cat sits at home
 * or rides on the player, and it runs a series of talks whose progress is kept in save-data
 * integers. C4FT marks the first talk, keys C4DB1 to C4DB6 hold 1 for a pending dialog and 2 for a
 * finished one, and C4First marks the first pickup. GetBakeneko is the interaction entry point: it
 * opens the next pending dialog or moves the cat between home and the player's chest slot.
 * ChatFinished records progress and ends chapter 4 once all six dialogs are done.
 */
using UnityEngine;

public class BakenekoAtHome : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; ChestArmorEquipped returns early while it is unset.
    /// </summary>
    public static BakenekoAtHome instance;
    public Animator bakeneko;
    public GameObject interactableObject;
    public ParticleSystem particles;

    /// <summary>
    /// True while the cat model is shown at home rather than carried by the player.
    /// </summary>
    bool IsCatSittinghere = false;
    public ArmorPiece bakenekoArmorSling;

    Animator chatAnimator;

    // must turn back
    bool restartPlease = false;
    public GameObject[] dialogs;
    GameObject currentDialog;

    int currentChapter;
    bool chatGoingOn;
    public SempreOlha sempreolha;

    private void Awake()
    {
        instance = this;
        chatAnimator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        // Setup waits for Update, because it needs ChapterSystem.instance, which can still be null
        // at enable time.
        restartPlease = true;
    }

    // EnableEnter
   void EnableEnter()
    {
        // In chapter 4, the cat is taken off the player and shown at home in two cases: the first
        // talk is pending and the player carries the cat, or the dialog index is above zero.
        currentChapter = ChapterSystem.GetCurrentChapter();

        // -- Check if should be here at all than
        if (currentChapter == 4)
        {
            if (FirstChatDidNotHappen() && MainPlayer.instance.IsBakenekoPresent() ||
                GetDialogIndex() > 0)
            {
                MainPlayer.instance.SetBakenekoPresent(false);
                ActorPlayerStub.GetMainPlayer().RemoveArmorPart(ArmorPiece.ArmorPart.chest);
                MakeCatShow(true);
            }
        }
    }
    private void OnDisable()
    {
        if (chatGoingOn)
        {
            // A chat cut short by disabling is closed without saving progress.
            ChatFinished(true);
        }
    }

    // Update
    private void Update()
    {
        // Until ChapterSystem exists, Update does nothing else this frame; once EnableEnter has
        // run, the flag is cleared.
        if (restartPlease)
        {
            // just turning back hack
            if (ChapterSystem.instance != null)
            {
                EnableEnter();
                restartPlease = false;
            }
            return;
        }

        currentChapter = ChapterSystem.GetCurrentChapter();

        if (currentChapter == 4)
        {
            // The interaction is hidden while a dialog is open, so it cannot be triggered again
            // mid-chat.
            if ( chatGoingOn )
            {
                interactableObject.SetActive(false);
            } else
            {
                interactableObject.SetActive(true);
            }

            string interactionLabel;

            // A pending dialog takes priority over pickup or drop; the chosen label is written
            // into interactableObject.name.
            if ( GetDialogIndex() >= 0 )
            {
                interactionLabel = "TALK";
            } else
            {
                if (IsCatSittinghere)
                {
                    interactionLabel = "GET BAKENEKO";
                }
                else
                {
                    interactionLabel = "DROP BAKENEKO";
                }
            }


            interactableObject.name = interactionLabel;

            // Keeps the home model in line with the player flag: hidden while the player carries
            // the cat, shown otherwise.
            if (IsCatSittinghere)
            {
                if (MainPlayer.instance.IsBakenekoPresent())
                {
                    MakeCatShow(false);
                }
            } else
            {
                if (MainPlayer.instance.IsBakenekoPresent() == false)
                {
                    MakeCatShow(true);
                }
            }
            
        } else
        {
            bakeneko.gameObject.SetActive(false);
            interactableObject.SetActive(false);
        }
    }

    // FirstChatDidNotHappen
    bool FirstChatDidNotHappen()
    {
        return (CurrentSaveData.GetInt("C4FT", 0) == 0);
    }

    int GetDialogIndex()
    {
        // Returns 0 before the first talk, -1 when no C4DB key holds 1, and otherwise the number
        // of finished keys plus one. For example, C4DB1=2 and C4DB2=1 give 2. GetBakeneko uses the
        // result as an index into dialogs.
        if (FirstChatDidNotHappen()) return 0;

        int numCompleted = 0;
        int numNotCompleted = 0;

        for (int i=1;i<=6;i++)
        {
            int tryDialog = CurrentSaveData.GetInt("C4DB" + i.ToString(), 0);
            if (tryDialog == 1)
            {
                numNotCompleted++;
            } else if (tryDialog == 2)
            {
                numCompleted++;
            }
        }


        if (numNotCompleted == 0)
        {
            return -1;
        }
        return numCompleted + 1;
            
    }

    int GetCompletedDialogNumber()
    {
        // Unlike GetDialogIndex this never returns -1: 0 before the first talk, otherwise finished
        // keys plus one, so it exceeds 6 only when all six keys hold 2.
        if (CurrentSaveData.GetInt("C4FT", 0) == 0) return 0;

        int numCompleted = 0;
        int numNotCompleted = 0;

        for (int i = 1; i <= 6; i++)
        {
            int tryDialog = CurrentSaveData.GetInt("C4DB" + i.ToString(), 0);
            if (tryDialog == 1)
            {
                numNotCompleted++;
            }
            else if (tryDialog == 2)
            {
                numCompleted++;
            }
        }

        return (numCompleted + 1);
    }

    int GetDialogIndexToFlagCompleted()
    {

        // Returns the lowest C4DB key holding 1. It returns 0 both before the first talk and when
        // no key holds 1, and ChatFinished treats 0 as the first talk.
        if (CurrentSaveData.GetInt("C4FT", 0) == 0) 
            return 0;

        for (int i = 1; i <= 6; i++)
        {
            int tryDialog = CurrentSaveData.GetInt("C4DB" + i.ToString(), 0);
            if (tryDialog == 1)
            {
                return i;
            }
        }

        return 0;
    }

    public void ChatFinished(bool abruptly = false)
    {
        // Requires currentDialog to be set, so this is only valid while a chat is open.
        currentDialog.SetActive(false);
        currentDialog = null;
        int dialogIndex = GetDialogIndexToFlagCompleted();
        SetCatResting(true);

        // An abrupt ending changes no save flags, so the same dialog is offered again next time.
        if (abruptly)
        {
            chatGoingOn = false;
            return;
        }

        // An index of 0 sets C4FT; any other index passes 2 to AddInt for that C4DB key, unless it
        // equals the last dialogs index.
        if (dialogIndex == 0)
        {
            CurrentSaveData.AddInt("C4FT", 1);
        } else
        {

            if ( dialogIndex == dialogs.Length - 1)
            {
                // just do nothing
            } else
            {
                CurrentSaveData.AddInt("C4DB"+dialogIndex.ToString(), 2);
            }

        }

        chatGoingOn = false;
        // A value above 6 means every C4DB key is finished, which ends chapter 4.
        if (GetCompletedDialogNumber() > 6)
        {
            EnterChapter5();
        }

    }

    // EnterChapter5
    private void EnterChapter5()
    {
        // If the player carries the cat it is removed from the chest slot; otherwise particles
        // play at home.
        if (MainPlayer.instance.IsBakenekoPresent())
        {
            MainPlayer.instance.SetBakenekoPresent(false);
            ActorPlayerStub.GetMainPlayer().RemoveArmorPart(ArmorPiece.ArmorPart.chest);
        } else
        {
            particles.Play();
        }

        ChapterSystem.FlagChapter4End();
    }

    void SetCatResting(bool setResting = true)
    {
        // sempreolha runs only while the cat is not resting, which is during a chat.
        sempreolha.enabled = !setResting;

        if (setResting)
        {
            bakeneko.SetTrigger("SetQuiet");
        }
        else
        {
            bakeneko.SetTrigger("SetQuietLooking");
        }
    }

    public void GetBakeneko()
    {
        if (chatGoingOn)
            return;

        // check if should be dialog to be done...
        int dialogIndex = GetDialogIndex();

        // A non-negative index opens that dialog; -1 falls through to picking up or dropping the
        // cat.
        if (dialogIndex >= 0)
        {
            currentDialog = dialogs[dialogIndex];
            currentDialog.SetActive(true);

            chatGoingOn = true;
            SetCatResting(false);
        } else
        {
            if (IsCatSittinghere)
            {
                MainPlayer.instance.SetBakenekoPresent(true);
                ActorPlayerStub.GetMainPlayer().EquipArmorPart(bakenekoArmorSling, true);

                // The first pickup also opens the last entry of dialogs, once, guarded by the
                // C4First key.
                if (CurrentSaveData.GetInt("C4First", 0) == 0)
                {
                    chatGoingOn = true;
                    CurrentSaveData.AddInt("C4First", 2);

                    currentDialog = dialogs[dialogs.Length-1];
                    BakenekoCurrent.currentBakeneko = null;
                    currentDialog.SetActive(true);
                }
            } else
            {
                MainPlayer.instance.SetBakenekoPresent(false);
                ActorPlayerStub.GetMainPlayer().RemoveArmorPart(ArmorPiece.ArmorPart.chest);
            }
        }

    }

    private void MakeCatShow(bool show)
    {
        // Sets the label at once, so it is correct before the next Update rewrites it.
        IsCatSittinghere = show;
        // SET THE CAT
        bakeneko.gameObject.SetActive(show);
        particles.Play();
         
       if ( show )
        {
            interactableObject.name = "GET BAKENEKO";
        } else
        {
            interactableObject.name = "DROP BAKENEKO";
        }
    }

    internal static void ChestArmorEquipped(ArmorPiece equipmentChest)
    {
        // check if we're in chapter 4 and the armor is not the panther
        // in this case remove panther from player
        if (!instance)
            return;

        // The player's cat flag is cleared only when the cat is not at home and the new chest
        // piece is missing or has a different name from the sling; names are compared, not
        // references.
        if (instance.currentChapter == 4)
        {
            if (!instance.IsCatSittinghere && (equipmentChest == null || equipmentChest.name != instance.bakenekoArmorSling.name ))
            {
                MainPlayer.instance.SetBakenekoPresent(false);
            }
        }
    }
}
