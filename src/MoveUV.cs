/*
 * Scrolls texture offsets on this object's renderer. Each frame it adds moveVector times scaled or
 * unscaled delta time to an accumulated offset and writes that offset to every named texture
 * property. SetUvOffset replaces the accumulated offset, and scrolling carries on from there.
 */
using UnityEngine;

public class MoveUV : MonoBehaviour
{
    public float speed = 4;
    public Vector2 moveVector = new Vector2(0, 32);
    public string[] mapsToMove = new string[] { "_MainTex", "_MetallicGlossMap" };
    private Renderer targetRenderer;
    /// <summary>
    /// Unscaled time keeps the scroll running when Time.timeScale is 0.
    /// </summary>
    public bool unscaledDeltaTime;

    private Vector2 currentUv = new Vector2(0, 0);

    private void Awake()
    {
        targetRenderer = GetComponent<Renderer>();
    }

    public void Update()
    {
        if (unscaledDeltaTime)
        {
            currentUv += moveVector * Time.unscaledDeltaTime;
        }
        else
        {
            currentUv += moveVector * Time.deltaTime;
        }
        foreach (var map in mapsToMove)
        {
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the material are not scrolled.
            targetRenderer.material.SetTextureOffset(map, currentUv);
        }
    }

    Vector2 tv2;
    internal void SetUvOffset(float x, float y)
    {
        currentUv.x = x;
        currentUv.y = y;
    }
}
