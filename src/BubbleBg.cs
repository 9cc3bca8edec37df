/*
 * On Awake, spawns 64 copies of bubbleRef at random points within this RectTransform's size,
 * centred on its middle, then hides the template. Each frame it scrolls every copy down at 50
 * units per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleBg : MonoBehaviour
{
    private List<RectTransform> bubs = new List<RectTransform>();
    public GameObject bubbleRef;
    RectTransform rt;

    void Awake()
    {
        rt = GetComponent<RectTransform>();

        for (int i = 0; i < 64; i++)
        {
            RectTransform bubble = Instantiate(bubbleRef, bubbleRef.transform.position, bubbleRef.transform.rotation, bubbleRef.transform.parent).GetComponent<RectTransform>();
            bubs.Add(bubble);

            Vector2 p = bubble.anchoredPosition;
            p.x = zl.Utils.Random(0, rt.sizeDelta.x) - (rt.sizeDelta.x * 0.5f);
            p.y = zl.Utils.Random(0, rt.sizeDelta.y) - (rt.sizeDelta.y * 0.5f);
            bubble.anchoredPosition = p;
        }

        bubbleRef.SetActive(false);
    }

    void Update()
    {
        foreach (RectTransform bubble in bubs)
        {
            Vector2 p = bubble.anchoredPosition;
            p.y -= Time.deltaTime * 50;

            // Wraps a bubble to the top once it passes the bottom edge. With a height of 400, a
            // bubble below -200 gets 400 added.
            if (p.y < rt.sizeDelta.y * -0.5f)
                p.y += rt.sizeDelta.y;

            bubble.anchoredPosition = p;
        }
    }
}
