/*
 * Location banner that fades in, holds and fades out over about five seconds, while a progress row
 * lights dots and lines up to the current index and blinks the current dot.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HudLocation : MonoBehaviour
{
    float stdtime = 4;
    public TextMeshProUGUI textLocationName;
    public CanvasGroup canvasgroupo;
    float interval = 0;
    bool showing;

    public Image[] dots;
    public Image[] lines;

    int currIndex = 0;

    float blinkTimer;
    void Awake()
    {
        canvasgroupo.alpha = 0;
    }

    public void ShowEnteringNewLocation(string locationName, int index)
    {
        textLocationName.text = locationName;
        interval = stdtime;
        showing = true;

        currIndex = index;

        for (int i = 0; i < dots.Length; i++)
        {

            // Entries up to index are lit; lines must hold at least as many entries as dots, and
            // index must be a valid dot for the blink.
            lines[i].enabled = index >= i;
            dots[i].enabled = index >= i;
        }
        
    }
    

    // Update is called once per frame
    void Update()
    {
        if (showing)
        {
            interval -= Time.deltaTime;
            float effect = 1;
            // Alpha ramps up during the first second and down after the timer passes zero:
            // interval 3.5 gives 0.5, interval -0.25 gives 0.75.
            if (interval > stdtime-1)
            {
                effect = 1 - (interval - (stdtime-1));

            }
            else
            if (interval < 0)
            {
                effect = 1+interval;
                            }

            blinkTimer -= Time.deltaTime;
            if(blinkTimer < 0)
            {
                blinkTimer += 0.2f;
                dots[currIndex].enabled = !dots[currIndex].enabled;
                
            }
 
            canvasgroupo.alpha = effect;

            if (interval < -1)
            {
                showing = false;
            }

        }

    }
}
