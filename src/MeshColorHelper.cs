/*
 * Tints a set of renderers, fades the tint back to a default colour, and switches their shadows
 * and layer. SetColor sets a tint and a strength and starts the fade. Each Update then lowers the
 * strength by 0.5 per second and reapplies it until it reaches zero, so a strength of 1 fades out
 * over two seconds. Every pass writes through the "_Color" material property.
 */
using UnityEngine;

public class MeshColorHelper : MonoBehaviour {

    //change a color in a fade way...


    internal Color currentColor = Color.white;
    internal Color defaultColor = Color.white;
    internal float currentColorStrength = 1;

    bool colorInChange = false;

    /// <summary>
    /// Receives the new shadow state after EnableShadows has changed every renderer.
    /// </summary>
    public System.Action<bool> OnEnableShadows { get; internal set; }

    public Renderer[] meshToBlink;

    private void Start()
    {

    }


    /// <summary>
    /// Applies the tint at once, so it shows this frame rather than at the next Update.
    /// </summary>
    public void SetColor(Color newColor,float strength)
    {
        currentColor = newColor;
        currentColorStrength = strength;
        colorInChange = true;
        ApplyDamageColoring();

        }

    public void SetDefaultColor(Color newColor)
    {
        defaultColor = newColor;
    }


    /// <summary>
    /// Turning shadows on also sets the DEFAULT layer; turning them off also sets RENDER_WEP_ONLY.
    /// </summary>
    public void EnableShadows(bool shadowsEnabled)
    {
        for(int i=0;i<meshToBlink.Length;i++)
        {
            if (shadowsEnabled)
            {
                meshToBlink[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                meshToBlink[i].gameObject.layer = LayerData.DEFAULT;
            }
            else
            {
                meshToBlink[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                meshToBlink[i].gameObject.layer = LayerData.RENDER_WEP_ONLY;
            }
        }

        OnEnableShadows?.Invoke(shadowsEnabled);
    }

    /// <summary>
    /// Does the same switch as EnableShadows for one object's Renderer, but notifies no listeners.
    /// The object must have a Renderer.
    /// </summary>
    internal void ChangeGO(GameObject g, bool shadowsEnabled)
    {
        Renderer r = g.GetComponent<Renderer>();
        if (shadowsEnabled)
        {
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            r.gameObject.layer = LayerData.DEFAULT; 
        }
        else
        {
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            r.gameObject.layer = LayerData.RENDER_WEP_ONLY;
        }
    }

    public void UpdateDamageColoring()
    {
            if (colorInChange)
            {

            currentColorStrength -= 0.5f * Time.deltaTime;

            if (currentColorStrength < 0)
            {
                currentColorStrength = 0;
                colorInChange = false;
            }

            ApplyDamageColoring();
    }

        
    }

    /// <summary>
    /// t grows as strength falls: at 1 the colour is unchanged, and at 0.5 it moves halfway to the
    /// default. currentColor keeps the tint, so every renderer in a pass gets the same colour.
    /// </summary>
    public void HelpColoringMesh(Renderer meshRenderer)
    {

        if (!meshRenderer)
            return ;

            float t = 1- currentColorStrength;

            Color color = Color.Lerp(currentColor, defaultColor, t);

        meshRenderer.material.SetColor("_Color", color);

    }

    public virtual void ApplyDamageColoring()
    {
        for(int i=0;i< meshToBlink.Length; i++)
        {
        HelpColoringMesh(meshToBlink[i]);
        }
    }

    private void Update()
    {
        UpdateDamageColoring();
    }

    internal void DisableRenderers()
    {
        foreach (Renderer r in meshToBlink)
        {
            r.enabled = false;
        }
    }

    /// <summary>
    /// Reads the colour actually on the indexed renderer's material, not the helper's field.
    /// </summary>
    internal Color GetCurrentColor(int index)
    {
        return meshToBlink[index].material.GetColor("_Color");
    }
}
