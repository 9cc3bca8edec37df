/*
 * A claw-machine minigame that moves forward on each PressMe call. In the wait state, a press with
 * enough money charges the price and starts the hook sweeping along x between hb.x and hb.y. The
 * next press freezes x and sweeps along y between vb.x and vb.y, and a third press lowers the
 * hook. Update moves hookPlatform for each state: it sinks to z -0.35 and closes the claw, rises
 * to 0, then slides back to (hb.x, vb.y), where it reopens and waits. Each frame, a line renderer
 * is drawn from hookBase through transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClawMachine : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform[] transforms;
    public Animator clawAnimator;

    public Transform hookPlatform;
    public Transform hookBase;

    /// <summary>
    /// Each pair holds a minimum in x and a maximum in y, for the horizontal and vertical sweeps.
    /// </summary>
    public Vector2 hb;
    public Vector2 vb;

    float h = 0;
    float v = 0;

    public float speed = 1;

    /// <summary>
    /// These are sweep directions of +1 or -1. They flip when a bound is reached.
    /// </summary>
    float dx = 1;
    float dy = 1;

    public GameObject interactObj;

    public float price = 2;

    int state;

    /// <summary>
    /// st_wait is left at 0, which is also the starting value of state.
    /// </summary>
    int st_wait;
    int st_hook_horiz = 1;
    int st_hoot_vert = 2;
    int st_hook_down = 3;
    int st_hook_up = 4;
    int st_hook_return = 5;

    // Start is called before the first frame update
    void Start()
    {
        // The line has one extra point because hookBase comes first, ahead of the transforms.
        lineRenderer.positionCount = transforms.Length + 1;

        EnterWaitState();
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = -1;i<transforms.Length;i++)
        {
            if (i == -1)
            {
                lineRenderer.SetPosition(i + 1, hookBase.position);
            }
            else
            {
                lineRenderer.SetPosition(i + 1, transforms[i].position);
            }
        }


        // hookBase follows the platform's x and y but keeps its own z, so it stays overhead while
        // the platform goes down.
        var loc = hookPlatform.localPosition;
        loc.z = hookBase.localPosition.z;
        hookBase.localPosition = loc;

        if (state == st_hook_horiz)
        {
            // A ping-pong sweep. With speed 1 and hb of (-1, 1), h takes 2 seconds to cross, is
            // clamped at the bound and reverses.
            h += Time.deltaTime * dx * speed;

            if(dx>0)
            {
                if(h > hb.y)
                {
                    h = hb.y;
                    dx = -1;
                }
            }
            else
            {
                if (h < hb.x)
                {
                    h = hb.x;
                    dx = 1;
                }
            }

            var l = hookPlatform.localPosition;
            l.x = h;
            hookPlatform.localPosition = l;
        }
        else if(state == st_hoot_vert)
        {
            v += Time.deltaTime * dy * speed;

            if (dy > 0)
            {
                if (v > vb.y)
                {
                    v = vb.y;
                    dy = -1;
                }
            }
            else
            {
                if (v < vb.x)
                {
                    v = vb.x;
                    dy = 1;
                }
            }

            var l = hookPlatform.localPosition;
            l.y = v;
            hookPlatform.localPosition = l;
        }
        else if(state == st_hook_down)
        {
            var l = hookPlatform.localPosition;
            // The hook goes down, and later back up, at half of speed.
            l.z += Time.deltaTime * -speed * 0.5f;

            if(l.z < -0.35f)
            {
                l.z = -0.35f;
                CloseClaw();
            }

            hookPlatform.localPosition = l;
        }
        else if(state == st_hook_up)
        {
            var l = hookPlatform.localPosition;
            l.z += Time.deltaTime * speed * 0.5f;
            if(l.z > 0)
            {
                l.z = 0;
                state = st_hook_return;
            }

            hookPlatform.localPosition = l;
        }
        else if(state == st_hook_return)
        {
            var l = hookPlatform.localPosition;
            // Both axes move toward the start corner. The wait state begins only once x and y are
            // clamped in the same frame.
            l.x -= Time.deltaTime * 1 * speed;
            l.y += Time.deltaTime * 1 * speed;

            bool reachedX = false;
            bool reachedY = false;

            if (l.x < hb.x)
            {
                l.x = hb.x;
                reachedX = true;
            }
            if (l.y > vb.y)
            {
                l.y = vb.y;
                reachedY = true;
            }

            if(reachedX&&reachedY)
            {
                EnterWaitState();
                OpenClaw();
            }

            hookPlatform.localPosition = l;
        }
    }

    void EnterWaitState()
    {
        state = st_wait;
        h = hookPlatform.localPosition.x;
        v = hookPlatform.localPosition.y;
        // The interact object's name is used as the prompt. A price of 2 gives "2$ TO PLAY".
        interactObj.name = price.ToString() + "$ TO PLAY";
    }

    void CloseClaw()
    {
        this.state = this.st_hook_up;

        this.clawAnimator.Play("claw_close");
        // Updating the animator by zero makes the new clip take effect right away instead of on
        // the next animator tick.
        this.clawAnimator.Update(0);
    }

    void OpenClaw()
    {
        this.clawAnimator.Play("claw_open");
        this.clawAnimator.Update(0);
    }

    public void PressMe()
    {
        if(state==st_wait)
        {
            // The check uses the float price, but the charge is rounded. A price of 2.5 needs 2.5
            // but takes RoundToInt(2.5) = 2.
            if (MainPlayer.instance.totalMoney >= price)
            {
                MainPlayer.TakeMoneyNow(Mathf.RoundToInt(price), "Play session: ");
                state = st_hook_horiz;
                dx = 1;
                dy = 1;
                interactObj.name = "PLAY";

                this.SlowWall();
            }
        }
        else if(state==st_hook_horiz)
        {
            state = st_hoot_vert;
            this.SlowWall();
        }
        else if(state== st_hoot_vert)
        {
            state = st_hook_down;
            this.SlowWall();
        }
    }

    void SlowWall()
    {
        if (Scanwall.instance)
            Scanwall.SetSlowdown();
    }
}
