/*
 * Flips a UI Image through a list of sprites at a fixed interval, either looping or stopping on
 * the last frame. Update counts a timer down in scaled or unscaled time and advances one frame
 * each time it runs out. ForcePlayZero restarts from frame 0, and replayOnEnable runs it on each
 * enable. Init caches the Image on first use, so the public methods work even before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedImage : MonoBehaviour
{
    public Sprite[] frames;

    public float frameTime = 0.07f;

    public bool looping = true;

    private Image image;

    private float timer;

    private int frameIndex;

    public bool useUnscaledDeltaTime;

    public bool replayOnEnable;

    public bool disableOnFinish;

    private bool initiated;

    private void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        if (replayOnEnable)
        {
            ForcePlayZero();
        }
    }

    private void Init()
    {
        if (initiated)
        {
            return;
        }
        image = GetComponent<Image>();
        initiated = true;
    }

    private void Update()
    {
        if (useUnscaledDeltaTime)
        {
            timer -= Time.unscaledDeltaTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }
        // At most one frame is advanced per Update, even after a long frame.
        if (timer < 0f)
        {
            timer = frameTime;
            NextFrame();
        }
    }

    public void ForcePlayZero()
    {
        Init();
        // Starts at -1 so that the increment in NextFrame lands on frame 0.
        frameIndex = -1;
        timer = frameTime;
        NextFrame();
    }

    public void SetLooping(bool loop)
    {
        Init();
        looping = loop;
    }

    private void NextFrame()
    {
        // Playback without looping stops at the last index and may deactivate the object: with 4
        // frames it stops at index 3.
        if (!looping && frameIndex >= frames.Length - 1)
        {
            if (disableOnFinish)
            {
                gameObject.SetActive(value: false);
            }
            return;
        }
        frameIndex++;
        if (frameIndex >= frames.Length)
        {
            frameIndex = 0;
        }
        image.sprite = frames[frameIndex];
    }
}
