/*
 * A floating damage label. ShowDamage sets the text and a one-second life, and Update drifts it
 * upward at 0.5 units per second until it deactivates itself.
 */
using UnityEngine;

public class DamageNumber : MonoBehaviour
{
    public TextMesh text;
    float lifeTime;
    internal void ShowDamage(float damage)
    {
        text.text = damage.ToString();
        lifeTime = 1;
    }

    void Update ()
    {
        transform.Translate(0, Time.deltaTime * 0.5f, 0);
        lifeTime -= Time.deltaTime;
        if(lifeTime<0)
        {
            gameObject.SetActive(false);
        }
	}
}
