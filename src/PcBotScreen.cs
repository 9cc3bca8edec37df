/*
 * Drives a face display for an actor. It loops a standard animation chosen by how much health is
 * lost, shows a brief random damage face on each hit, and shows a death face once the actor is no
 * longer alive. If a Set_DVD is linked, its DvdBooted event swaps in the alternate screen and
 * disables this component.
 */
using UnityEngine;

public class PcBotScreen : ControllerReactionComponent {
    public Actor actor;
    public Sprite[] standardFaces1;
    public Sprite[] standardFaces2;
    public Sprite[] standardFaces3;
    public Sprite[] damageFaces1;
    public Sprite[] damageFaces2;
    public Sprite[] damageFaces3;

    public Sprite deathFace;
    public SpriteRenderer renderer;

    public Set_DVD dvdSet;

    private Sprite[] currentStdAni;

    public GameObject standardScreen;
    public GameObject altScreen;

    /// <summary>
    /// While positive, the current damage face stays on screen; when it runs out, SetSprite
    /// restores the standard animation.
    /// </summary>
    public float faceTimer;

    private float frameTimer;
    private int frameIndex;

    void Start() {
        if (dvdSet) {
            dvdSet.DvdBooted += DvdBooted;
        }
    }

    void DvdBooted() {
        altScreen.SetActive(true);
        standardScreen.SetActive(false);
        this.enabled = false;
    }

    void Update() {
        if (actor.IsAlive()) {
            
            if (faceTimer > 0) {
                faceTimer -= Time.deltaTime;
                if (faceTimer <= 0) {
                    SetSprite();
                }
            }
            else {
                UpdateAni();
            }
        }
        else {
            renderer.sprite = deathFace;
        }
    }

    private void UpdateAni() {
        if (currentStdAni == null) {
            SetSprite();
        }
        frameTimer -= Time.deltaTime;
        // frameTimer gains 0.5 each time it drops below zero, so frames advance every half second.
        // The index wraps to 0 past the last frame.
        if (frameTimer < 0) {
            frameTimer += 0.5f;
            frameIndex++;
            if (frameIndex >= currentStdAni.Length) {
                frameIndex = 0;
            }
            renderer.sprite = currentStdAni[frameIndex];
        }
    }

    public override void SetAlerted() {
        base.SetAlerted();
    }

    public override void SetDamaged() {
        base.SetDamaged();

        int ratio = HealthRatio();
        if(ratio == 0) {
            renderer.sprite = damageFaces1[zl.Utils.Random(0, damageFaces1.Length)];
        }
        else if(ratio == 1) {
            renderer.sprite = damageFaces2[zl.Utils.Random(0, damageFaces2.Length)];
        }
        else {
            renderer.sprite = damageFaces3[zl.Utils.Random(0, damageFaces3.Length)];
        }
        // The damage face uses the same health thirds as the standard faces and stays for a
        // quarter second.
        faceTimer = 0.25f;
    }

    int HealthRatio() {
        // Maps lost health to 0, 1 or 2 in thirds. Example: if health / startingHealth evaluates
        // to 0.4, then 0.6 × 3 = 1.8 floors to 1; at zero health, 3 is clamped to 2.
        return Mathf.Clamp(Mathf.FloorToInt(Mathf.Clamp01(1 - actor.health / actor.startingHealth) * 3), 0, 2);
    }

    private void SetSprite() {
        int ratio = HealthRatio();
        if (ratio == 0) {
            currentStdAni = standardFaces1;
        }
        else if (ratio == 1) {
            currentStdAni = standardFaces2;
        }
        else {
            currentStdAni = standardFaces3;
        }
        // The new face set may be shorter than the previous one, so the shared frame index is
        // reset to keep it in range.
        if (frameIndex >= currentStdAni.Length) {
            frameIndex = 0;
        }
        renderer.sprite = currentStdAni[frameIndex];
    }
}
