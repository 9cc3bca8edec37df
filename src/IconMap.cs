/*
 * Holds one default icon sprite that can be reached statically once Awake has stored this
 * instance.
 */
using UnityEngine;

public class IconMap : MonoBehaviour
{
    public Sprite defaultIcon;

    public static IconMap instance;
    private void Awake()
    {
        instance = this;
    }
    public static Sprite GetDefaultIcon()
    {
        return instance.defaultIcon;
    }
}
