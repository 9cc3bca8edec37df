/*
 * Sets imgToWatch to notSafeSprite under the Mature rating and to safeSprite otherwise. It checks
 * at Start and again every frame, so rating changes show at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SafeContentWatcher : MonoBehaviour
{
    public Image imgToWatch;
    public Sprite safeSprite;
    public Sprite notSafeSprite;

    private void Start()
    {
        UpdateContent();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateContent();
    }

    void UpdateContent()
    {
        if(MainCore.GetRating() == MainCore.Rating.Mature)
        {
            imgToWatch.sprite = notSafeSprite;
        }
        else
        {
            imgToWatch.sprite = safeSprite;
        }
    }
}
