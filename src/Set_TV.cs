/*
 * Drives a TV prop's screen sprite from its mode. Off shows screenOff, AV shows the sprite pushed
 * in through SetAVSprite (or spriteNoDisc), and TV1 follows the shared TvGlobalSystem frame. Every
 * sprite goes through SetSprite, which rescales the screen so sprites of any width fill the same
 * area, or copies a reference TV's picture when one is connected. Damage overrides every mode each
 * frame.
 */
using UnityEngine;
using zl;

public class Set_TV : MonoBehaviour
{
    public SpriteRenderer screenSprite;
    public JustBreakable actor;
    public Sprite screenOff;
    public Sprite screenBroken;
    public Sprite screenOn;
    public Sprite spriteAV;
    public Sprite spriteNoDisc;

    public TvMode currentTvMode;
    public bool tvIsOn;

    private Vector3 baseSize = Vector3.one;
    private int baseLen = 0;
    private bool noBaseSize = true;
    private bool brokenGlassDrop = false;
    private Set_TV connectedTV;

    void Start()
    {
        UpdateTvMode();
    }

    public void SetAVSprite(Sprite spr)
    {
        spriteAV = spr;
        if(currentTvMode == TvMode.AV)
        {
            SetFrame(spr);
        }
    }

    internal void SetFrame(Sprite sprite)
    {
        SetSprite(sprite);
    }

    private void SetSprite(Sprite sprite)
    {
        // The first call caches the renderer's scale and its current sprite width as the
        // reference, so the renderer must already hold a sprite.
        if (noBaseSize)
        {
            noBaseSize = false;

            baseSize = screenSprite.transform.localScale;
            baseLen = Mathf.RoundToInt(screenSprite.sprite.textureRect.width);
        }

        if (!isBroken() && connectedTV && !connectedTV.isBroken())
        {
            screenSprite.sprite = connectedTV.screenSprite.sprite;
            // Scale is inversely proportional to the new width: with a 128-pixel base at scale 1,
            // a 64-pixel sprite gets scale 2.
            screenSprite.transform.localScale = baseSize * (baseLen / connectedTV.screenSprite.sprite.textureRect.width);
        }
        else
        { 
            screenSprite.sprite = sprite;
            screenSprite.transform.localScale = baseSize * (baseLen / sprite.textureRect.width); 
        }
    }

    internal void SwapTVModeToAV()
    {
        currentTvMode = TvMode.AV;
        UpdateTvMode();
    }

    public void SwapTVMode(string nada)
    {
        // Cycles Off, AV, TV1 and back to Off; the string argument is not read.
        int newMode = ((int)currentTvMode);
        newMode++;
        if (newMode >= 3)
            newMode = 0;

        currentTvMode = (TvMode)newMode;
        UpdateTvMode();
    }

    private void UpdateTvMode()
    {
        tvIsOn = true;
        switch (currentTvMode)
        {
            case TvMode.Off:
                tvIsOn = false;
                break;
            case TvMode.AV:
                if (spriteAV != null) {
                    SetSprite(spriteAV);
                    break;
                }
                else if(spriteNoDisc != null) {
                    SetSprite(spriteNoDisc);
                    break;
                }
                break;
            case TvMode.TV1:
                SetSprite(TvGlobalSystem.currentTvSprite);
                break;
        }
    }

    void Update()
    {
        if (isBroken())
        {
            this.SetSprite(screenBroken);
            if (!brokenGlassDrop)
            {
                brokenGlassDrop = true;
                // The glass burst spawns only once, as four pieces 0.3 units up from the set,
                // while the broken sprite is reapplied every frame.
                for (int i = 0; i < 4; i++)
                {
                    PoolManager.CreateElementalAt(transform.position + transform.up * 0.3f, PoolManager.ElementType.Glass, false);
                }
            }
        } else if (currentTvMode == TvMode.TV1) {
            if (TvGlobalSystem.currentTvSprite != screenSprite.sprite)
            {
                SetSprite(TvGlobalSystem.currentTvSprite);
            }
        }
        else if (currentTvMode == TvMode.AV && connectedTV)
        {
            SetSprite(connectedTV.screenSprite.sprite);
        }
        else if (currentTvMode == TvMode.Off)
            {
            if(screenOff)
                SetSprite(screenOff);
            }
    }

    public bool isBroken()
    {
        if (!actor)
            return false;

        // Any health below the starting value counts as broken; a set with no actor never breaks.
        return actor.health < actor.startingHealth;
    }

    internal void ConnectAsRefTv(Set_TV refTv)
    {
        connectedTV = refTv;
    }

    public enum TvMode
    {
        Off, AV, TV1
    }
}
