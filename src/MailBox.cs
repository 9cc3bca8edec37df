/*
 * Tracks whether this mailbox has been used. FlagUsed marks it used, shifts its texture offset and
 * triggers its animation. After that, IsAvailable returns false and AddNameToMail does nothing.
 */
using System.Text;
using UnityEngine;

public class MailBox : MonoBehaviour {

    public bool lockOldSave = true;
    public MoveUV moveUV;

    bool used = false;

    private bool ItemUnlocked(string key)
    {
        return CurrentSaveData.GetString(key, "") == "true";
    }

    private void AddNameToMail(string contentName)
    {
        if (used)
        {
            return;
        }
        ActorPlayerStub.AddContentToUnlock(contentName);
    }

    public bool IsAvailable()
    {
        return !used;
    }

    internal void FlagUsed()
    {
        used = true;
        moveUV.SetUvOffset(-0.18f, 0);
        GetComponent<Animator>().SetTrigger("SetPlay");
    }
}
