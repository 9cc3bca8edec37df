using UnityEngine;
using UnityEngine.Playables;

public class CutsceneTransform : MonoBehaviour
{
    public PlayableDirector timeline;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    internal void PlayTransformAnimation()
    {
        timeline.Play();
        gameObject.SetActive(true);
        MainCore.SetGameSystemPause(true);
    }

    public void AnimationFinished()
    {
        timeline.Stop();
        gameObject.SetActive(false);
        MainCore.SetGameSystemPause(false);
        MainPlayer.instance.ReturnFromCutscene();
    }
}
