using UnityEngine;

public class Chapter4DatabaseTerminal : MonoBehaviour
{
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator.gameObject.SetActive(false);
    }

    public void ShowBakeneko()
    {
        animator.gameObject.SetActive(true);
    }

    public void AnimationComplete()
    {
        ActorPlayerStub.GetMainPlayer().InitTeleporterSequence();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
