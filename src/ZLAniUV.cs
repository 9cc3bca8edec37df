/*
 * Adds texture scrolling to the frame animation: each frame step shifts the offset by one strip
 * cell, and optional smooth motion adds a per-second drift.
 */
using UnityEngine;
using zl;

public class ZLAniUV : ZLAni {
    public int numFrames = 4;

    Renderer renderer;
    public string[] mapsToMove = { "_MainTex", "_MetallicGlossMap" };

    public bool moveSmooth;
    public Vector2 smoothMov;
    Vector2 uvOffset;

    void Awake()
    {
        renderer = GetComponent<Renderer>();
        // framesList length sets how many steps the base class takes before wrapping; Awake runs
        // before the base Start, so it is no longer empty when Start checks it.
        framesList = new int[numFrames];
    }

    public override void Update()
    {
        base.Update();
        if (moveSmooth) {
            uvOffset += new Vector2(Time.deltaTime * smoothMov.x, Time.deltaTime * smoothMov.y);
            foreach (string t in mapsToMove) {

                renderer.material.SetTextureOffset(t, uvOffset);
            }
        }
    }

    public override void NextFrame()
    {
        base.NextFrame();

        // With numFrames 4 the offset goes 0.25, 0.5, 0.75, 1.0 and keeps growing.
        uvOffset.x += 1f / numFrames;

        if (mapsToMove.Length > 0) {
            foreach (string t in mapsToMove) {

                renderer.material.SetTextureOffset(t, uvOffset);
            }
        }
    }

}
