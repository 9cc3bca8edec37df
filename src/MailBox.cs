using System.Text;
using UnityEngine;

public class MailBox : MonoBehaviour {

    public bool lockOldSave = true;
    public MoveUV moveUV;

    bool used = false;

    private bool ItemUnlocked(string v)
    {
        return CurrentSaveData.GetString(v, "") == "true";
    }

    private void AddNameToMail(string v)
    {
        if (used)
        {
            return;
        }
        ActorPlayerStub.AddContentToUnlock(v);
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
