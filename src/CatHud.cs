/*
 * Gives static access to a HUD animator. Other code can trigger the damage and heal animations and
 * show or hide the HUD. Each frame, the HUD's "HealthRatio" parameter is set from the main
 * player's health ratio. The static calls do nothing while no instance is registered.
 */
using UnityEngine;

public class CatHud : MonoBehaviour
{
    public Animator animator;

    public static CatHud instance;

    public bool skipInstance;

    void Awake()
    {
        // An object with skipInstance set never becomes the static instance, so the static calls
        // keep going to whichever object registered.
        if (skipInstance)
            return;

        instance = this;
    }

    public static void FlagDamage()
    {
        if (!instance) return;
        instance.animator.SetTrigger("WasDamaged");
    }

    public static void SetVisible(bool setVisible)
    {
        if (instance)
            instance.gameObject.SetActive(setVisible);
    }

    public static void FlagHeal()
    {
        if (!instance) return;
        instance.animator.SetTrigger("HealthReceived");
    }

    void Update()
    {
        if (MainPlayer.instance)
        {
            float curHp = MainPlayer.instance.GetHealthRatio();

            animator.SetFloat("HealthRatio", curHp);
        }
    }
}
