/*
 * Feeds this object's sprite to a connected TV every frame while the TV exists and is not broken.
 * Otherwise it destroys itself. It registers a sound at its position once per second. When an
 * explosion prefab is assigned, it counts down selfDestructTime, then destroys its parent and
 * spawns the explosion.
 */
using UnityEngine;
using zl;

public class DvdProgram_AnimatorVideo : MonoBehaviour
{
    public Set_TV setTv;

    public SpriteRenderer spriteRenderer;

    public float soundRadius = 12f;

    public float selfDestructTime = 5f;

    private float timer = 0f;

    public GameObject explosionToSpawn;

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1f)
        {
            SoundSpaceSim.RegisterSound(base.transform.position, soundRadius);
            // Subtracting 1 instead of resetting to 0 keeps the carried-over time, so the sound
            // keeps a steady one-second cadence.
            timer -= 1f;
        }
        if (explosionToSpawn)
        {
            selfDestructTime -= Time.deltaTime;
            if (selfDestructTime < 0f)
            {
                Debug.Log("Destroy " + base.transform.parent.gameObject.name + " on self-destruct");
                Object.Destroy(base.transform.parent.gameObject);
                Object.Instantiate(explosionToSpawn, base.transform.position, base.transform.rotation);
            }
        }
        if (setTv != null && !setTv.isBroken())
        {
            setTv.SetAVSprite(spriteRenderer.sprite);
        }
        else
        {
            Object.Destroy(base.gameObject);
        }
    }

    internal void AddTv(Set_TV connectedTvSet)
    {
        setTv = connectedTvSet;
        // Passing null only clears the link; the next Update then destroys this object.
        if (setTv != null)
        {
            setTv.SwapTVModeToAV();
        }
    }
}
