using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base object for computer cogs.
/// </summary>
public class CogBase : MonoBehaviour
{
    public static List<CogBase> activeCogs=new List<CogBase>();
    public ChatData chatDataOnEnable;

    private void OnEnable()
    {
        if (chatDataOnEnable!=null)
        {//wonder if theresa better way to do this, other than to call this every time you acess, which would add more than one chat to the thing.
            HouseMasterSystem.AddChatToMessager(chatDataOnEnable);
        }
        activeCogs.Add(this);
    }
    private void OnDisable()
    {
        activeCogs.Remove(this);
    }
    public static void EventAccessComputer()
    {
        foreach (var item in activeCogs)
        {
            item.CogEventAccessComputer();
        }
    }

    public static int IsThereNewMessages()
    {
        int newMessages = 0;
        foreach (var item in activeCogs)
        {
            if (item.IsMessageNewToFlag())
            {
                newMessages++;
            }
        }
        return newMessages;
    }

    public virtual bool IsMessageNewToFlag()
    {
        return false;
    }

    public virtual void CogEventAccessComputer()
    {

    }

    public virtual void EnableNextCog(CogBase cog)
    {
        this.gameObject.SetActive(false);
        cog.gameObject.SetActive(true);
    }
}
