/*
 * Editor-creatable asset holding nine animation clips for a biped: an equip, an idle, two attacks
 * and five spare slots.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Biped Ani Pack", menuName = "ZL/Biped Ani Pack", order = 1)]
public class AniPacker : ScriptableObject
{
    public AnimationClip equip;
    public AnimationClip iddle;
    public AnimationClip attack1;
    public AnimationClip attack2;
    public AnimationClip extra1;
    public AnimationClip extra2;
    public AnimationClip extra3;
    public AnimationClip extra4;
    public AnimationClip extra5;
}
