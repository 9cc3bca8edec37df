/*
 * Flashes a sprite in a 1.2-second cycle: on after one second, off at 1.2.
 */
using UnityEngine;

public class SpriteBlinker : MonoBehaviour
{
    public SpriteRenderer sr;

    float timer = 0;
    void Awake()
    {
        if (!sr)
            sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1f)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            if (timer > 1.2f)
            {
                // Subtracting rather than resetting keeps the leftover time, so the cycle does not
                // drift.
                timer -= 1.2f;
                sr.material.SetFloat("_FlashAmount", 0);
            }
        }
    }
}
