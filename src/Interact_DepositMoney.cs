/*
 * Deposits the player's money once the mailbox is available and money is positive, then marks the
 * mailbox used and hides this object.
 */
using UnityEngine;

public class Interact_DepositMoney : MonoBehaviour
{
    public MailBox mailbox;

    public void PressIt()
    {
        if(mailbox.IsAvailable() && MainPlayer.instance.totalMoney > 0)
        {
            MainPlayer.DepositMoneyNow();
            mailbox.FlagUsed();
            gameObject.SetActive(false);
        }
    }
}
