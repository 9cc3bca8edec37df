/*
 * Resolves named physics layers to indices once, in Awake, and exposes them as static fields.
 * Masks set in the inspector are reached through the static instance. Code that reads these before
 * this Awake runs sees 0 for every static layer and a null instance.
 */
using UnityEngine;

public class LayerData : MonoBehaviour {

    public static int TEAM_0_CHAR;
    public static int L_MELEE_HITBOX;
    public static int TEAM_1_CHAR;
    public static int TEAM_1_TOOL;
    public static int TEAM_2_CHAR;
    public static int TEAM_2_TOOL;
    public static int DEFAULT;
    public static int BULLET;
    public static int INTERACTABLE;
    public static int RENDER_WEP_ONLY;

    public LayerMask IgnoreMe;
    public LayerMask bulletHitAbles;

    /// <summary>
    /// Unlike the other layers, this one is a per-instance field and is overwritten in Awake, so a
    /// value set in the inspector is replaced.
    /// </summary>
    public int deadbodyLayer;

    public static LayerData instance;
    // Use this for initialization
    void Awake () {
        instance = this;
        // LayerMask.NameToLayer returns -1 for a name that is not defined in the project's layer
        // settings.
        DEFAULT = LayerMask.NameToLayer("Default");
        TEAM_0_CHAR = LayerMask.NameToLayer("Team0Char");
        L_MELEE_HITBOX = LayerMask.NameToLayer("MeleeHitbox");
        TEAM_1_CHAR = LayerMask.NameToLayer("Team1Char");
        TEAM_1_TOOL = LayerMask.NameToLayer("Team1Tool");
        TEAM_2_CHAR = LayerMask.NameToLayer("Team2Char");
        TEAM_2_TOOL = LayerMask.NameToLayer("Team2Tool");
        BULLET = LayerMask.NameToLayer("Bullet");
        INTERACTABLE = LayerMask.NameToLayer("Interactable");
        deadbodyLayer = LayerMask.NameToLayer("Deadbody");
        RENDER_WEP_ONLY = LayerMask.NameToLayer("RenderOnWeaponCamera");
    }

    internal static LayerMask LayersToIgnoreGeneral()
    {
        return instance.IgnoreMe;
    }

    public static LayerMask DefaultHitableLayers()
    {
        return instance.bulletHitAbles;
    }
}
