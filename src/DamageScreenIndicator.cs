using UnityEngine;

public class DamageScreenIndicator : MonoBehaviour
{
    public RectTransform rect;

    float stsc = 1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        stsc -= Time.deltaTime * 1.125f;
        stsc = Mathf.Clamp(stsc, 0, stsc);

        rect.localScale = Vector3.one * stsc;
    }

    public void SetAngle(float angle)
    {
        stsc = rect.localScale.x;
        rect.rotation = Quaternion.Euler(0, 0, angle);
        Destroy(gameObject, 0.25f);
    }
}
