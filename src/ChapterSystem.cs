/*
 * Keeps the current chapter and applies its setup. The chapter is read from the save key
 * "CHAPTER". Only the matching chapterObjs entry is activated, and the material set and the SLiza
 * trigger are chosen per chapter. Each FlagChapterNEnd records the next chapter number and
 * reapplies the setup at once. All static members need the instance that Awake sets.
 */
using UnityEngine;

public class ChapterSystem : MonoBehaviour
{
    public static ChapterSystem instance;

    public GameObject[] chapterObjs;

    private int currentChapter = 1;

    public int debugStartingChapter = 1;

    void Awake()
    {
        instance = this;

        // In the editor, debugStartingChapter becomes the fallback used when the save holds no
        // chapter.
        if (Application.isEditor)
            currentChapter = debugStartingChapter;
    }

    void Start()
    {
        SetChapterStuff();
    }

    void SetChapterStuff()
    {
        // The saved value takes priority. currentChapter is only the default here.
        currentChapter = CurrentSaveData.GetInt("CHAPTER", currentChapter);

        // The materials are reset to the true set first. Chapters 3 and 4 then switch them to
        // false.
        GetComponent<MaterialTextureSwapper>().SetMaterials(true);

        // Chapter numbers start at 1, so chapter 1 turns on index 0 and turns off every other
        // entry.
        for (int i = 0; i < chapterObjs.Length; i++)
            chapterObjs[i].SetActive(i==(currentChapter-1));

        // Chapters outside 2 to 5 get only the object toggle and the material reset, and the SLiza
        // trigger is left as it was.
        if (currentChapter == 2)
        {
            MainPlayer.EnableSLizaTrigger(true);
        }
        else if(currentChapter == 3)
        {
            MainPlayer.EnableSLizaTrigger(false);
            GetComponent<MaterialTextureSwapper>().SetMaterials(false);
        }
        else if (currentChapter == 4)
        {
            GetComponent<MaterialTextureSwapper>().SetMaterials(false);
            MainPlayer.EnableSLizaTrigger(false);
        }
        else if(currentChapter == 5)
        {
            GetComponent<MaterialTextureSwapper>().SetMaterials(true);
            MainPlayer.EnableSLizaTrigger(true);
        }
    }

    public static void FlagChapter1End()
    {
        // The new chapter number is written before SetChapterStuff runs, because SetChapterStuff
        // reads it back from the save.
        CurrentSaveData.AddInt("CHAPTER", 2);
        instance.SetChapterStuff();
    }

    public static void FlagChapter2End()
    {
        CurrentSaveData.AddInt("CHAPTER", 3);

        instance.SetChapterStuff();
    }

    public static void FlagChapter3End()
    {
        instance.GetComponent<MaterialTextureSwapper>().SetMaterials(false);
        CurrentSaveData.AddInt("CHAPTER", 4);

        instance.SetChapterStuff();
    }

    internal static int GetCurrentChapter()
    {
        return instance.currentChapter;
    }

    internal static void FlagChapter4End()
    {
        instance.GetComponent<MaterialTextureSwapper>().SetMaterials(true);
        CurrentSaveData.AddInt("CHAPTER", 5);

        instance.SetChapterStuff();
    }
}
