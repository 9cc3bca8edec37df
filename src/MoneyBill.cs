/*
 * When enabled, launches the bill upward with random sideways spread and gives it a random life of
 * 1 to 2 seconds. When that time runs out, it credits its value to the player, detaches its sprite
 * and shows it, and destroys itself.
 */
using UnityEngine;

public class MoneyBill : MonoBehaviour
{
    public Rigidbody rigidb;
    public GameObject mesh;
    public GameObject sprite;
    public float value = 1;

    float timeLeft = 2.5f;

    private void OnEnable()
    {
        timeLeft = zl.Utils.Random(1f, 2.0f);
        float repel = 5f;
        Vector3 vel = new Vector3(zl.Utils.Random(-repel, repel), zl.Utils.Random(10, 25), zl.Utils.Random(-repel, repel));
        rigidb.velocity = vel;
    }

    // Update is called once per frame
    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft < 0)
        {
            // A large value keeps the countdown from firing again before the deferred Destroy
            // takes effect.
            timeLeft = 666;
            MainPlayer.GetMoney(value);
            // The sprite is detached first, so it stays alive after this object is destroyed.
            sprite.transform.parent = null;
            sprite.SetActive(true);
            Destroy(gameObject);
        }
    }
}
