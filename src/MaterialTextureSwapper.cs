/*
 * Switches each listed material's main texture between its original image and an alternate
 * texture. On Awake, every entry that has a material is reset to its original image.
 */
using UnityEngine;

public class MaterialTextureSwapper : MonoBehaviour
{
    public MaterialContent[] contents;

    private void Awake()
    {
        InitContents();
    }

    private void InitContents()
    {
        foreach (var content in contents)
        {
            content.InitData();
        }
    }

    public void SetMaterials(bool original)
    {
        foreach (var content in contents)
        {
            // Entries without a material are skipped because UpdateMaterial dereferences it.
            if (content.material)
                content.UpdateMaterial(original);
        }
    }
}

[System.Serializable]
public class MaterialContent
{
    public Material material;

    public Texture originalImage;

    Texture userImage;

    public Texture altTexture;

    internal void InitData()
    {
        if(material)
            UpdateMaterial(true);
    }

    internal void UpdateMaterial(bool original)
    {
        if (original)
        {
            material.mainTexture = originalImage;
        }
        else
        {
            // Without an alternate texture, the material keeps whatever texture it already has.
            if(altTexture != null)
                material.mainTexture = altTexture;
        }
    }
}
