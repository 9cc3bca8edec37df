/*
 * Turns the player into the SLIZA form and back. TransformIntoSLiza grows the inventory to 11
 * slots and puts a spawned special weapon in slot 10. It also disables player control and the game
 * camera for the transform cutscene, equips the SLIZA armor and raises kick strength.
 * ExitSlizaTransform marks the form active, and EndSLizaPowerup undoes the armor, objects, echo,
 * kick changes and extra slot.
 */
using UnityEngine;

public class SLizaSystem : MonoBehaviour
{
    public GameObject specialWeapon;
    public GameObject[] disableAtSLiza;
    int lastSelectedWeapon = -1;
    public ArmorPiece[] slizaArmorParts;
    public ArmorPiece underarmor;
    public ArmorPiece boots;
    bool isSlizaActive;
    public void TransformIntoSLiza()
    {
        // Returns when the player controller is disabled. The method disables it further down, so
        // a second call during the transform returns here.
        if(GetComponent<Controller_Player>().enabled == false)
        {
            return;
        }
        PlayerHUD.HideUI(true);
        MusicPlayerIngame.PlayTransformationMusic();
        lastSelectedWeapon = MainPlayer.instance.actor.GetSelectedIndex();
        MainPlayer.instance.actor.ChangeInventorySize(11);
        GameObject specialDev = GameObject.Instantiate(specialWeapon);
     
        specialDev.transform.parent = transform; specialDev.name = specialWeapon.name;
        PickupBase specialPickup = specialDev.GetComponent<PickupBase>();

        MainPlayer.instance.actor.ForcePickupAt(specialPickup,10);
        GetComponent<Controller_Player>().enabled = false;
        CutsceneSystem.PlayTransformCutscene();
        GameCamera.instance.gameObject.SetActive(false);
        GetComponent<ActorPlayerStub>().EquipSLizaArmor(slizaArmorParts,underarmor,boots);
        foreach (var item in disableAtSLiza)
        {
            item.SetActive(false);
        }
        MainCore.instance.SetLizaEcho(1f);
        GetComponent<Controller_Player>().kickPushRatio = 5;
        // Kick damage is tripled from its current value; EndSLizaPowerup restores it with
        // ResetKickDamage.
        GetComponent<Controller_Player>().kickDamage = GetComponent<Controller_Player>().kickDamage * 3;

        Controller.characterSystem.TurnNearbyAnimalsIntoFriendly(transform.position);

    }

    internal bool IsSliza()
    {
        return isSlizaActive;
    }

    public void ExitSlizaTransform()
    {
        PlayerHUD.HideUI(false);
        isSlizaActive = true;
    }

    internal void EndSLizaPowerup()
    {
        isSlizaActive = false;
        GetComponent<ActorPlayerStub>().EndSLizaPowerupAtOnce();
        foreach (var item in disableAtSLiza)
        {
            item.SetActive(true);
        }
        MainCore.instance.SetLizaEcho(0f);
        GetComponent<Controller_Player>().kickPushRatio = 1;
        GetComponent<Controller_Player>().ResetKickDamage();
        // The selected index is read before the inventory shrinks. An index of 10 or above is the
        // special weapon slot, so the weapon held before the transform is equipped again.
        int selectedIndex = MainPlayer.instance.actor.GetSelectedIndex();
        if(!MainPlayer.IsOnHubMode())
        {
            MainPlayer.instance.actor.ChangeInventorySize(10);
        }
        
        if (selectedIndex >= 10)
        {
            MainPlayer.instance.actor.EquipPickupByIndex(lastSelectedWeapon);
        }

    }
}
