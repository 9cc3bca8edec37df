/*
 * Flashes a full-screen image. Blink sets the image's alpha to the given value and shows it.
 * Update then lowers the alpha by 1.25 per second of unscaled time until it reaches zero, and hides
 * the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenBlinker : MonoBehaviour
{
    public Image blinkImage;
    public static ScreenBlinker instance;
    bool isActive;
    float adv;
    void Awake()
    {
        // The last ScreenBlinker to wake becomes the static instance used by Blink.
        instance = this;
        blinkImage.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            Color c = blinkImage.color;
            c.a -= Time.unscaledDeltaTime * 1.25f;
            blinkImage.color = c;

            if(c.a <= 0)
            {
                isActive = false;
                blinkImage.enabled = false;
            }
        }
    }

    public static void Blink(float alpha)
    {
        instance.StartBlink(alpha);
    }

    void StartBlink(float alpha)
    {
        isActive = true;
        blinkImage.enabled = true;
        Color c = blinkImage.color;
        c.a = alpha;
        blinkImage.color = c;
    }
}
