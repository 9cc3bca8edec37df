/*
 * Moves a lethal wall along +z after the player in city stages. Its speed grows with the gap and
 * is scaled by difficulty. The wall starts only after the stage centre has moved six units past
 * its first position. ScanwallLimit markers can hold it back. The wall's audio grows louder as it
 * closes in. Touching it kills the player and removes any other actor. SetSlowdown freezes it for
 * five seconds.
 */
using UnityEngine;
using zl;

public class Scanwall : MonoBehaviour
{
    public float speed = 0.2f;
    float maxDragDistance = 28;
    float lastZ = -66666;
    bool first = true;
    public static Scanwall instance;
    AudioSource audioSource;

    private void Awake()
    {
        // The last Scanwall to run Awake becomes the shared instance.
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    float startZ = 0;
    void Update()
    {
        float closeness = 0;
        if (slowdownTime > 0)
        {
            slowdownTime -= Time.deltaTime;
            // While frozen, Update returns early, so the wall stays put and its volume keeps its
            // last value.
            return;
        }

        //Scanwall only appears if its a city stage
        if (StageMotherSystem.CityMode == true && StageMotherSystem.instance.IsLoading() == false)
        {
            Vector3 pos = StageMotherSystem.instance.centerTransform.position;
            if (first == true)
            {
                // The first frame in city mode records the start z.
                first = false;
                startZ = pos.z;
            }

            if (pos.z < startZ + 6)
                return;


            // A limit behind the player can replace the chase target, so the wall stops at that
            // marker.
            pos = ScanwallLimit.GetLatestLimit(pos);
            float gap = pos.z - transform.position.z;
            if (gap < 6)
            {
                // Rises from 0 to 1 as the gap closes below six. A gap of 3 gives 0.5.
                closeness = (1 - gap / 6);
            }
            float chaseSpeed = speed;
            if (gap > maxDragDistance)
            {
                // Doubles the base speed when the gap is over 28.
                chaseSpeed = speed * 2;
            }

            int diff = CurrentSaveData.GetInt("Difficulty");
            float difficultyFactor = 1;
            //easy, normal hard inferno
            if(diff == 0)
            {
                difficultyFactor = 0.5f;
            }else if (diff == 1)
            {
                difficultyFactor = 0.75f;
            }
            else if (diff == 2)
            {
                difficultyFactor = 0.9f;
            }
            else if (diff == 3)
            {
                difficultyFactor = 1f;
            }

            // Example: speed 0.2, gap 10, difficulty 1 gives 0.75 × 0.2 × 1.5 = 0.225 units per
            // second. A gap of 30 gives 0.75 × 0.4 × 4.5 = 1.35. Any other stored difficulty keeps
            // the factor at 1.
            transform.Translate(0, 0, Time.deltaTime * difficultyFactor * ( chaseSpeed * (gap * 0.15f)));
        }

        // A gap of 4.5 gives closeness of 0.25 and volume 0.5.
        audioSource.volume = closeness * 2f;
    }

    void OnTriggerEnter(Collider other)
    {
        Actor a = other.gameObject.GetComponent<Actor>();
        if (a)
        {
            if (a.isMainPlayer == true)
            {
                a.ApplyDamage(6666, false);
                a.GetComponent<ActorPlayerStub>().ShowKilledByScanwall();
            }
            else
            {

                // Destroy is deferred to the end of the frame, so the actor is switched off first
                // to stop it at once.
                a.gameObject.SetActive(false);
                Destroy(a.gameObject);
            }
        }
    }

    float slowdownTime = 0;

    public static void SetSlowdown()
    {
        if (instance)
        {
            instance.slowdownTime = 5;
        }
    }
}
