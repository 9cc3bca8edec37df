/*
 * Switches material textures with the content rating. SFW_Manager keeps the first instance,
 * applies the current MainCore rating to every NSFWContent at Awake, and applies the rating again
 * whenever RatingsChanged is called.
 */
using UnityEngine;

[System.Serializable]
public class NSFWContent
{
    public Material material;
    public Texture originalImage;
    Texture userImage;
    public Texture sfwTexture = null;

    internal void InitData()
    {
    }

    /// <summary>
    /// Mature restores originalImage. Any other rating uses sfwTexture, and the texture stays as it
    /// is when none is set.
    /// </summary>
    internal void UpdateRating(MainCore.Rating newRating)
    {
        if(newRating == MainCore.Rating.Mature)
        {
            material.mainTexture = originalImage;
        }
        else
        {
            if(sfwTexture != null)
            {
                material.mainTexture = sfwTexture;
            }
        }
    }
}

public class SFW_Manager : MonoBehaviour
{
    public static SFW_Manager instance;

    public NSFWContent[] contents;

    private void Awake()
    {
        // Only the first instance registers and initializes; RatingsChanged does nothing while no
        // instance exists.
        if (!instance)
        {
            instance = this;
            InitContents();
        }
    }

    void InitContents()
    {
        foreach (var item in contents)
        {
            item.InitData();
        }
        UpdateRatings(MainCore.instance.rating);
    }

    internal static void RatingsChanged(MainCore.Rating newRating)
    {
        if(instance)
        {
            instance.UpdateRatings(newRating);
        }
    }

    private void UpdateRatings(MainCore.Rating newRating)
    {
        foreach (var item in contents)
        {
            item.UpdateRating(newRating);
        }
    }

}
