/*
 * Load-game menu that waits for platform file operations to finish. It then builds one button per
 * save file, stacked vertically from a hidden template, with an optional blank new-game slot first
 * and the exit button last. Button order in butts matches save order shifted by indexFix, and
 * LoadFileByButt uses this to map a pressed button back to a save file or to the new-game screen.
 * SetSaveFile turns a JSON string into a SaveDataHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using zl;
using pan;

public class BW_LoadGameScreen : BaseWindowUI
{
    bool initialized;
    public GameObject thumbuttRef;
    public GameObject noFileWarning;
    public GameObject loadingWarning;
    List<GameObject> butts = new List<GameObject>();
    public Selectable exitButton;
    public Sprite[] difficultyIcons;
    int indexFix;
    public GameObject newGameScreen;

    public override void OnEnable()
    {
        gameObject.SetActive(true);
        ClearButts();
        // Until the save list is ready, only the exit button is selectable.
        buttonSet = new Selectable[1];
        buttonSet[0] = exitButton;
        initialized = false;
        thumbuttRef.SetActive(false);
        noFileWarning.SetActive(false);
        loadingWarning.SetActive(true);
        base.OnEnable();
    }

    public override void Update()
    {
        base.Update();
        // Polled every frame so the list is built once, right after file operations finish.
        if (!initialized && !PlatformManager.IsFileOpsBusy())
        {
            InitializeLoadScreen();
        }
    }

    private void ClearButts()
    {
        foreach (var item in butts)
        {
            Destroy(item);
        }
        butts.Clear();
    }

    private void InitializeLoadScreen()
    {
        loadingWarning.SetActive(false);
        initialized = true;
        // A blank new-game slot is offered only while fewer than 50 saves exist.
        bool addBlankSaveUp = (MainCore.instance.userSaveFiles.Count < 50);
        if (MainCore.instance.userSaveFiles.Count == 0)
        {
            noFileWarning.SetActive(true);
        }
        // Example: 3 saves give 3 + exit + blank = 5 selectables, with the blank slot at index 0
        // and exit last.
        int totalSelectables = MainCore.instance.userSaveFiles.Count + 1;
        if (addBlankSaveUp)
        {
            totalSelectables++;
        }
        buttonSet = new Selectable[totalSelectables];
        int index = 0;

        if (addBlankSaveUp)
        {
            // With the blank slot at butts[0], the save for button i is userSaveFiles[i - 1].
            indexFix = -1;
            var butt = Instantiate(thumbuttRef, thumbuttRef.transform.position, thumbuttRef.transform.rotation, thumbuttRef.transform.parent);
            var tr = butt.GetComponent<RectTransform>();
            var slot = butt.GetComponent<Selectable>();
            butt.GetComponent<PlayerGameSlotButton>().SetAsBlankFile();
            Vector2 pos = tr.anchoredPosition;
            // Each new button sits one scaled height below the previous one, based on how many
            // buttons are already placed.
            pos.y = pos.y - tr.sizeDelta.y * butts.Count * tr.localScale.y;
            tr.anchoredPosition = pos;
            butts.Add(butt);
            butt.SetActive(true);
            buttonSet[index] = slot;
            index++;
        }
        else
        {
            indexFix = 0;
        }

        foreach (SaveDataHelper item in MainCore.instance.userSaveFiles)
        {
            var butt = Instantiate(thumbuttRef, thumbuttRef.transform.position, thumbuttRef.transform.rotation, thumbuttRef.transform.parent);
            var tr = butt.GetComponent<RectTransform>();
            var slot = butt.GetComponent<Selectable>();
            var ps = butt.GetComponent<PlayerGameSlotButton>();
            string nameFile = item.filename;
            // The extension is cut only when a dot appears after the first character, so a name
            // starting with a dot is kept whole.
            if (item.filename.IndexOf(".") > 0)
            {
                nameFile = item.filename.Substring(0, item.filename.IndexOf("."));
            }
            nameFile = nameFile.ToUpper();
            // The stored Difficulty value indexes difficultyIcons directly, defaulting to icon 0.
            ps.GetData(nameFile, item.GetInt("STORED_PROFIT", 0), item.GetInt("CHAPTER", 1), difficultyIcons[item.GetInt("Difficulty", 0)]);
            Vector2 pos = tr.anchoredPosition;
            pos.y = pos.y - tr.sizeDelta.y * butts.Count * tr.localScale.y;
            tr.anchoredPosition = pos;
            butts.Add(butt);
            butt.SetActive(true);
            buttonSet[index] = slot;
            index++;
        }
        buttonSet[buttonSet.Length - 1] = exitButton;
        CheckCurrentButtonsList(buttonSet);
        SelectButton(buttonSet[0].gameObject);
    }

    public void LoadFileByButt(GameObject butt)
    {
        for (int i = 0; i < butts.Count; i++)
        {
            if (butt == butts[i])
            {
                int realID = i + indexFix;
                // A negative ID means the blank slot was pressed; a button not found in the list
                // also falls through to the new-game screen.
                if (realID < 0)
                {
                    gameObject.SetActive(false);
                    newGameScreen.SetActive(true);
                    return;
                }
                CurrentSaveData.SelectCurrentData(MainCore.instance.userSaveFiles[realID]);
                MainCore.GoToCampaignScene();
                gameObject.SetActive(false);
                return;
            }
        }
        gameObject.SetActive(false);
        newGameScreen.SetActive(true);
    }

    public static SaveDataHelper SetSaveFile(string s)
    {
        var fromJson = JsonUtility.FromJson<SDF_Parent>(s);
        SaveDataHelper returned = new SaveDataHelper();
        // When parsing gives null, an empty SaveDataHelper is returned instead of null.
        if (fromJson == null)
        {
            Debug.Log("loaded null file");
            return returned;
        }
        returned.items = fromJson.items;
        returned.m_ConfigItemsToSave = fromJson.m_ConfigItemsToSave;
        returned.filename = fromJson.filename;
        returned.LoadFromArray();
        return returned;
    }
}
