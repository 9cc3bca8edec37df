/*
 * Plays one looping animation shared by all TVs. The first instance to wake owns it and writes
 * each frame to the static currentTvSprite, which Set_TV reads.
 */
using UnityEngine;

public class TvGlobalSystem : MonoBehaviour
{
    public static TvGlobalSystem instance;
    public Sprite[] tvAnimationFrames;
    public static Sprite currentTvSprite;
    float frameTime = 0.07f;
    int currentFrame = 0;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            
            if(tvAnimationFrames.Length != 0)
            {
                currentTvSprite = tvAnimationFrames[0];
            }
        }
    }
    void Update()
    {
        if (instance == this)
        {
            frameTime -= Time.deltaTime;
            if (frameTime < 0)
            {
                // Adding 0.07 instead of resetting keeps the leftover time, giving about 14 frames
                // a second, but at most one frame advances per Update.
                frameTime += 0.07f;
                currentFrame++;
                if (currentFrame >= tvAnimationFrames.Length)
                    currentFrame = 0;

                if (tvAnimationFrames.Length != 0)
                    currentTvSprite = tvAnimationFrames[currentFrame];
            }
        }
    }
}
