using UnityEngine;

public class BossDoor : MonoBehaviour
{
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == MainPlayer.instance.gameObject)
        {
            if (!animator)
            {
                animator = GetComponent<Animator>();
            }
            animator.SetTrigger("setOpen");
            GetComponent<BoxCollider>().enabled = false;
        }

    }
}
