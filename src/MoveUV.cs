using UnityEngine;

public class MoveUV : MonoBehaviour
{
    public float speed = 4;
    public Vector2 moveVector = new Vector2(0, 32);
    public string[] mapsToMove = new string[] { "_MainTex", "_MetallicGlossMap" };
    private Renderer renderer2;
    public bool unscaledDeltaTime;

    private Vector2 currentUv = new Vector2(0, 0);

    private void Awake()
    {
        renderer2 = GetComponent<Renderer>();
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
            renderer2.material.SetTextureOffset(map, currentUv);
        }
    }

    Vector2 tv2;
    internal void SetUvOffset(float v1, float v2)
    {
        currentUv.x = v1;
        currentUv.y = v2;
    }
}
