/*
 * A singleton that lets other code start the transform cutscene through a static call. The call
 * needs the instance set in Awake and a cutsceneTransform assigned.
 */
using UnityEngine;

public class CutsceneSystem : MonoBehaviour
{
    public static CutsceneSystem instance;

    public CutsceneTransform cutsceneTransform;

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void PlayTransformCutscene()
    {
        instance.cutsceneTransform.PlayTransformAnimation();
    }
}
