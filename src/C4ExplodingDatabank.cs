using UnityEngine;

public class C4ExplodingDatabank : MonoBehaviour
{
    float interv;
    public AudioSource assound;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        interv -= Time.deltaTime;

        if(interv<0)
        {
            interv = zl.Utils.Random(0.1f, 0.5f);
            assound.PlayOneShot(assound.clip, MainCore.instance.volumeSound);
            GameCamera.ExplosionHappenedAt(transform.position, 20);
        }
    }
}
