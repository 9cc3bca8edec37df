/*
 * Shortly after Start, activates only the content for the current chapter, using the chapter
 * number minus 1 as the index.
 */
using UnityEngine;

public class PyramidEndingSystem : MonoBehaviour
{
    public GameObject[] chaptersContent;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("LateStart", 0.05f);
    }

    public void LateStart()
    {        int chapter = ChapterSystem.GetCurrentChapter() - 1;
        // Chapter 1 or lower maps to index 0. A chapter past the last entry leaves every index
        // unmatched, so the final content is shown instead.
        chapter = Mathf.Clamp(chapter, 0, chaptersContent.Length);
        bool none = true;
        for (int i = 0; i < chaptersContent.Length; i++)
        {
            chaptersContent[i].SetActive(i == chapter);
            if (i == chapter)
            {
                none = false;
            }

        }

        if(none)
        {
            chaptersContent[chaptersContent.Length - 1].SetActive(true);
        }


    }

        // Update is called once per frame
        void Update()
    {
        
    }
}
