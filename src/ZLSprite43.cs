/*
 * Plays a sprite array frame by frame on a SpriteRenderer or, failing that, on a UI Image. A
 * countdown shrinks each frame by scaled time, unscaled time or distance moved, and the frame
 * advances each time it runs out. At the end the animation loops, or it holds the last frame and
 * disables or destroys this object or its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZLSprite43 : MonoBehaviour {
    public Sprite[] sprites;
    public float frameTime = 0.07f;
    public int currentFrame;

    public bool isPlaying = true;
    public bool loop = true;
    public bool destroyAfterComplete;
    public bool destroyParentAfterComplete;
    public bool useUnscaledDeltaTime;
    public int numFrames;

//      PRIVATE STUFF
    private bool rendererMode = true;
    SpriteRenderer spriteRenderer;
    Image image;
    float interval;
    public bool poolMode;
    public bool poolParentDisable = true;

    public bool godForsakenEnableOverride;
    public bool randomStartingFrame;
    public bool animateWithDeltaMovement;
    Vector3 oldpos;

    void Awake () {
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        if (!spriteRenderer){
            rendererMode = false;
            image = GetComponent<Image>();
        }
        if (randomStartingFrame){
            currentFrame = pan.u.Random(0, numFrames-1);
            frameTime *= pan.u.Random(0.9f, 1.1f);
        }

        // From here on numFrames follows the sprite array length.
        numFrames = sprites.Length;
        if (animateWithDeltaMovement){
            oldpos = transform.position;
        }
    }

    public void playAnimation(Sprite[] sprites){
        this.sprites = sprites;
    }

    void OnEnable(){
        // Pool mode rewinds to the first frame each time the object is reused. This path expects a
        // SpriteRenderer.
        if (poolMode){
            currentFrame = 0;
            if (spriteRenderer == null){
                spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
            }
            spriteRenderer.sprite = sprites[0];
        }
        isPlaying = true;
        // The override runs one Update right away, so a frame is shown on enable, and it keeps the
        // leftover interval instead of resetting it.
        if (godForsakenEnableOverride){
            Update();
        }else{
            interval = frameTime;
        }
    }

    private void animationUpdate(){
        if (!isPlaying){
            return;
        }
        if (useUnscaledDeltaTime){
            interval -= Time.unscaledDeltaTime;
        }else if (animateWithDeltaMovement){
            var vecMov = transform.position - oldpos;
            oldpos = transform.position;
            // Each world unit moved uses up half a second of frame time. With frameTime 0.07, a
            // frame advances about every 0.14 units.
            interval -= (vecMov.magnitude) * 0.5f;
        }else{
            interval -= Time.deltaTime;
        }
        // The loop catches up after a long hitch. For example, interval 0.07 minus a 0.2 s step is
        // -0.13, so the frame advances twice and 0.01 is left.
        while (interval < 0){
            interval += frameTime;
            currentFrame++;
            if (currentFrame >= numFrames){
                if (loop){
                    currentFrame = 0;
                }else{
                    //  IDEO TO SHORTEN OUT LIFESPAN
                    if (poolMode){
                        if (poolParentDisable){
                            transform.parent.gameObject.SetActive(false);
                        }else{
                            gameObject.SetActive(false);
                        }
                    }else{
                        if (destroyAfterComplete){
                            Destroy(gameObject);
                        }else if (destroyParentAfterComplete){
                            Destroy(gameObject.transform.parent.gameObject);
                        }
                    }
                    // Holding on the last frame keeps the index valid for the sprite lookup in
                    // Update.
                    currentFrame--;
                }
            }
        }
    }

    void Update () {
        animationUpdate();
        if (rendererMode){
            spriteRenderer.sprite = sprites[currentFrame];
        }else{
            image.sprite = sprites[currentFrame];
        }
    }

}
