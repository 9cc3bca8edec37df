/*
 * On Awake, gives a renderer one material chosen with Random.Range over the whole array.
 */
using UnityEngine;
using zl;
public class RandomMaterial : MonoBehaviour
{
    public Material[] materials;
    public Renderer renderer;
    private void Awake()
    {
        // Falls back to the renderer on this object.
        if (!renderer)
            renderer = GetComponent<Renderer>();

        renderer.material = materials[Random.Range(0, materials.Length)];

    }
}
