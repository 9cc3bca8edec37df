/*
 * Plays keyframed transform animations: each order moves one transform through a list of target
 * poses, lerping position and rotation from each frame to the next. TriggerAnimation restarts
 * every order from its first frame, and the component's Update advances all orders each frame.
 * Orders with fewer than two frames never start.
 */
using UnityEngine;

public class AniHelper : MonoBehaviour
{
    public AniHelperOrder[] orders;
    bool animationOnPlay;
    float currentLerp;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public virtual void TriggerAnimation()
    {
        currentLerp = 0f;
        animationOnPlay = true;
        foreach (var item in orders)
        {
            item.Init();
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var item in orders)
        {
            item.Update();
        }
    }
}

[System.Serializable]
public class AniHelperOrder
{
    public Transform obj;
    public AniHelperFrame[] frames;
    internal float currentTime;
    public float lerpSpeed = 10f;
    public float currentLerp;

    int frame;
    bool triggered;

    internal void Init()
    {
        frame = 0;
        if (frames.Length > 1)
        {
            triggered = true;
            PlayCurrentFrame();
        }
    }

    internal void Update()
    {
        if (triggered)
        {
            currentTime = currentTime + Time.deltaTime;
            // Blend progress grows at the frame's speed while the step ends by its time, so speed
            // 2 reaches the next pose after 0.5 s; with time 1 s the pose then holds until the
            // second is up.
            currentLerp = currentLerp + Time.deltaTime * frames[frame].speed;
            currentLerp = Mathf.Clamp(currentLerp, 0f, 1f);
            obj.localPosition = Vector3.Lerp(frames[frame].posTarget.localPosition, frames[frame + 1].posTarget.localPosition, currentLerp);
            obj.localRotation = Quaternion.Lerp(frames[frame].posTarget.localRotation, frames[frame + 1].posTarget.localRotation, currentLerp);
            if (currentTime >= frames[frame].time)
            {
                obj.localPosition = frames[frame + 1].posTarget.localPosition;
                obj.localRotation = frames[frame + 1].posTarget.localRotation;
                frame++;
                PlayCurrentFrame();
            }
        }
    }

    void PlayCurrentFrame()
    {
        currentLerp = 0f;
        currentTime = 0f;
        obj.localPosition = frames[frame].posTarget.localPosition;
        obj.localRotation = frames[frame].posTarget.localRotation;
        if (frame < frames.Length - 1)
        {
            // Running Update at once applies the first step in the same frame; frames whose time
            // fits within one deltaTime advance recursively until the last frame, which stops the
            // order.
            Update();
            return;
        }        
        triggered = false;
    }

}
[System.Serializable]
public class AniHelperFrame
{
    public Transform posTarget;
    public float speed;
    public float time;
}
