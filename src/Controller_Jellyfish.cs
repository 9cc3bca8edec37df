/*
 * An enemy controller that charges and fires while hostile, has a target and has its weapon object
 * active. chargeTime counts down each frame. In the last chargeBallTime second, the jellyfish
 * slows down, turns to face the target on the horizontal plane, and plays frames 1 to 3 faster and
 * faster. When chargeTime drops below zero, it fires at the target and resets the timer. With the
 * weapon inactive, it moves at 2.25 times its base speed. While grabbed, the whole hostile update
 * is skipped.
 */
using UnityEngine;

public class Controller_Jellyfish : Controller_BaseEnemy
{
    public JellyfishPlasmaWeapon weapon;
    public Renderer _renderer;

    float frameTimer = 0;
    float chargeTime = 0;

    bool booted = false;

    const float chargeBallTime = 1.0f;
    float baseSpeed;

    private MaterialPropertyBlock _propBlock;
    int frameNumb = 0;

    public Animator eyesAnimator;

    /// <summary>
    /// Captures baseSpeed only once, so later changes to moveSpeed don't become the new base. It
    /// must run before UpdateAnimation, which needs _propBlock.
    /// </summary>
    void Boot()
    {
        if (!booted)
        {
            booted = true;
            baseSpeed = this.actor.moveSpeed;

            _propBlock = new MaterialPropertyBlock();
        }
    }

    void UpdateAnimation(int frameNumber)
    {
        // Each frame is a quarter-width offset of the texture. Frame 0 is the idle look shown
        // after firing.
        _propBlock.SetVector("_MainTex_ST", new Vector4(1, 1, frameNumber * 0.25f, 0));
        _renderer.SetPropertyBlock(_propBlock);
    }

    bool isGrabbing;

    public override void UpdateHostileState()
    {
        if (isGrabbing)
            return;

        base.UpdateHostileState();

        if (!TargetIsNotAvailable())
        {
            Boot();

            if (this.weapon.gameObject.activeSelf)
            {
                if (chargeTime < chargeBallTime)
                {
                    float speedGain = 1 - chargeTime / chargeBallTime;

                    // speedGain goes from 0 to 1 as the charge nears its end, so the animation
                    // runs up to twice as fast.
                    frameTimer -= Time.deltaTime + Time.deltaTime * speedGain;

                    if (frameTimer < 0)
                    {
                        frameTimer = 0.07f;

                        frameNumb++;

                        // Frames cycle 1, 2, 3. Frame 0 is kept out of the charge loop.
                        if (frameNumb >= 4)
                            frameNumb = 1;

                        UpdateAnimation(frameNumb);
                    }
                }

                if (chargeTime < chargeBallTime)
                {
                    chargeTime = Mathf.Clamp01(chargeTime);
                    // Speed scales down with the time left. With 0.5 s left, the jellyfish moves
                    // at half its base speed, and it stops just before the shot.
                    actor.moveSpeed = baseSpeed * chargeTime;

                    Vector3 nextPos = target.GetCenterPos();
                    nextPos.y = transform.position.y;
                    actor.SetActorLookToTarget(nextPos);
                }
                else
                    actor.moveSpeed = baseSpeed;

                chargeTime -= Time.deltaTime;

                if (chargeTime < 0)
                {
                    weapon.FireNOW(target.GetCenterPos());
                    // The integer overload of Random.Range returns 1 or 2, so the next shot comes
                    // 2 or 3 seconds later. The first 1 to 2 seconds of that are at full speed.
                    chargeTime = chargeBallTime + Random.Range(1, 3);

                    UpdateAnimation(0);
                }
            }
            else
            {
                this.actor.moveSpeed = baseSpeed * 2.25f;
            }
        }
    }

    internal override void InitHostileState()
    {
        base.InitHostileState();
        this.eyesAnimator.SetBool("isSpotted", true);
        this.eyesAnimator.SetTrigger("SetSpotted");
    }

    internal override void EndHostileState()
    {
        base.EndHostileState();

        Boot();
        UpdateAnimation(0);

        // The first shot after becoming hostile again comes 3.5 to 6 seconds later.
        chargeTime = 3 + Random.Range(0.5f, 3f);


        this.eyesAnimator.SetBool("isSpotted", false);
        this.eyesAnimator.SetTrigger("SetStandard");
    }

    internal void SetGrabbed(bool onGrabState)
    {
        isGrabbing = onGrabState;
    }
}
