/*
 * Steps currentFrame through framesList every frameTime seconds, wrapping to zero and, if flagged,
 * destroying the object after the last frame.
 */
using UnityEngine;
using zl;

public class ZLAni : MonoBehaviour {
    public float frameTime = 0.07f;
    public int[] framesList = new int[0];
    internal int currentFrame;
    float currentFrameTime;
    public bool onPlay = true;
    public bool destroyAfterComplete;

    void Start()
    {
        if (framesList == null || framesList.Length == 0) {
            onPlay = false;
        }
        currentFrameTime = frameTime;
    }

    public virtual void Update()
    {
        if (!onPlay) {
            return;
        }
        currentFrameTime -= Time.deltaTime;
        // Adding frameTime instead of resetting carries leftover time forward, so after a long
        // frame the animation catches up one step per Update.
        if (currentFrameTime <= 0) {
            currentFrameTime += frameTime;
            NextFrame();
        }
    }

    public virtual void NextFrame()
    {
        currentFrame++;
        if (currentFrame >= framesList.Length) {
            currentFrame = 0;
            if (destroyAfterComplete) {
                Destroy(this.gameObject);
            }
        }
    }

}
