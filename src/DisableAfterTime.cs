/*
 * Deactivates its object after a lifetime drawn on each enable. When useForwardDirection is off
 * and rigid is set, it also gives the object a velocity from RandomVec3 on enable.
 */
using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
    public Rigidbody rigid;
    public float randomOnEnableForce;
    public bool useForwardDirection;
    public float timeToDisappear = 2;
    public float timeLeft = 1;
    public Renderer renderer;
    float weaponLayerTimer;

    private void OnEnable()
    {
        // The lifetime is timeToDisappear scaled by the Random factor. With the default 2 and a
        // factor of 1.2, the object lasts 2.4 seconds.
        timeLeft = timeToDisappear*pan.u.Random(0.5f, 1.5f);
        if(!useForwardDirection && rigid)
        rigid.velocity = zl.Utils.RandomVec3(randomOnEnableForce*6);
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if(timeLeft<0)
        {
            gameObject.SetActive(false);
        }

        // This only counts down after GetNewCartridgeProperties has moved the renderer to the
        // weapon-only layer. Half a second later, the renderer returns to the default layer.
        if (weaponLayerTimer > 0)
        {
            weaponLayerTimer -= Time.deltaTime;
            if (weaponLayerTimer <= 0)
            {
                if (renderer)
                {
                    renderer.gameObject.layer = LayerData.DEFAULT;
                }
            }
        }
    }

    /// <summary>
    /// The caller supplies velocity and spin. rigid must be assigned here, whereas renderer is
    /// null-checked.
    /// </summary>
    internal void GetNewCartridgeProperties(Vector3 vel, Vector3 ang, bool onWeaponLayer)
    {
        rigid.velocity = vel;
        rigid.angularVelocity = ang;
        if (renderer)
        {
            if (onWeaponLayer)
            {
                renderer.gameObject.layer = LayerData.RENDER_WEP_ONLY;
                weaponLayerTimer = 0.5f;
            }
        }
    }
}
