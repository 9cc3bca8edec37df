/*
 * Lets one ActorPlayerStub occupy this toilet at a time. PressIt seats the main player unless
 * someone is already recorded, UseThisToilet records the actor only when ToiletSit succeeds, and
 * SetItFree clears the record.
 */
using UnityEngine;

public class UseToilet : MonoBehaviour
{
    ActorPlayerStub currentUsing;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PressIt()
    {
        if (currentUsing)
            return;

        UseThisToilet(ActorPlayerStub.GetMainPlayer());
    }

    public void UseThisToilet(ActorPlayerStub actor)
    {
        if(actor.ToiletSit(this.transform))
        {
            currentUsing = actor;
        }
    }

    internal void SetItFree()
    {
        currentUsing = null;
    }
}
