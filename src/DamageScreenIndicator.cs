using UnityEngine;

public class DamageScreenIndicator : MonoBehaviour
{
    public RectTransform rect;

    float scale = 1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        scale -= Time.deltaTime * 1.125f;
        scale = Mathf.Clamp(scale, 0, scale);

        rect.localScale = Vector3.one * scale;
    }

    public void SetAngle(float angle)
    {
        scale = rect.localScale.x;
        rect.rotation = Quaternion.Euler(0, 0, angle);
        Destroy(gameObject, 0.25f);
    }
}
