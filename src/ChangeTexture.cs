/*
 * Cycles the renderer's "_Checkers" texture through m_MainTexture, one step every frameTime
 * seconds. It uses unscaled time, so it keeps animating while the time scale is zero.
 */
using UnityEngine;

public class ChangeTexture : MonoBehaviour
{
    public float frameTime = 0.07f;
    public Texture[] m_MainTexture;

    Renderer m_Renderer;
    int frame;
    float frameTimer;

    // Start is called before the first frame update.
    void Start()
    {
        m_Renderer = GetComponent<Renderer>();
        m_Renderer.material.EnableKeyword("_NORMALMAP");
    }

    // Update is called once per frame.
    void Update()
    {
        frameTimer -= Time.unscaledDeltaTime;

        if (frameTimer < 0)
        {
            frameTimer = frameTime;

            // The frame number goes up before it is used, so the first swap shows index 1. It
            // wraps back to 0 after the last texture.
            frame++;

            if (frame >= m_MainTexture.Length)
            {
                frame = 0;
            }

            m_Renderer.material.SetTexture("_Checkers", m_MainTexture[frame]);
        }
    }
}
