/*
 * Swaps the face material to a hurt look for 0.4 s on each damage event and to a dead look on
 * death.
 */
using UnityEngine;

public class FaceExpressions : MonoBehaviour
{
    public Material expressionDamage;
    public Material expressionDead;
    Material expressionStandard;

    public Actor actor;
    public SkinnedMeshRenderer rend;

    float changeInterval = 0;

    // Use this for initialization
    void Awake()
    {
        // The starting material is cached so Update can restore it when the damage timer runs out.
        expressionStandard = rend.material;
        actor.OnDeath += OnDeath;
        actor.OnDamage += OnDamage;

    }

    // Update is called once per frame
    void Update()
    {
        if ((actor.isAlive) && (changeInterval > 0f))
        {
            changeInterval -= Time.deltaTime;
            if (changeInterval <= 0f)
            {
                ChangeMaterial(expressionStandard);
            }
        }
    }

    void OnDamage()
    {
        changeInterval = 0.4f;
        ChangeMaterial(expressionDamage);
    }

    void ChangeMaterial(Material mat)
    {
        // Unity's materials getter returns a copy, so slot 0 only changes once the array is
        // assigned back.
        var materials = rend.materials;
        materials[0] = mat;
        rend.materials = materials;
    }

    void OnDeath()
    {
        // -1 keeps Update from ever restoring the standard face.
        changeInterval = -1f;
        ChangeMaterial(expressionDead);
    }
}
