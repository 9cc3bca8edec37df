/*
 * Shows the list of saved games to load. On enable it removes the slot buttons from the last
 * opening and shows a loading notice. Each frame it polls the platform manager and builds the list
 * once file operations are no longer busy. Building makes one clone of a hidden template button
 * per entry in MainCore.instance.userSaveFiles, stacks the clones downward, and fills the
 * navigation array with the slots and then the exit button. LoadFileByButt maps a button object
 * back to its save by index. SetSaveFile is a separate static helper that turns a JSON string into
 * a SaveDataHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BW_GameFileScreen : BaseWindowUI
{
    /// <summary>
    /// Cleared on every enable, so Update builds the list again once file operations are idle.
    /// </summary>
    bool initialized = false;
    /// <summary>
    /// Clones of thumbuttRef, kept in the same order as MainCore.instance.userSaveFiles;
    /// LoadFileByButt relies on that shared index.
    /// </summary>
    List<GameObject> butts = new List<GameObject>();
    public GameObject thumbuttRef;
    public GameObject noFileWarning;
    public GameObject loadingWarning;
    public Selectable exitButton;
    public Sprite[] difficultyIcons;
    public override void OnEnable()
    {
        gameObject.SetActive(true);
        // Destroys clones from an earlier opening so the list is not duplicated when the screen is
        // shown again.
        ClearButts();
        initialized = false;
        // The template stays hidden; only its clones are shown.
        thumbuttRef.SetActive(false);
        noFileWarning.SetActive(false);
        loadingWarning.SetActive(true);
        base.OnEnable();
    }

    // ClearButts
    void ClearButts()
    {
        foreach (GameObject g in butts)
        {
            Destroy(g);
        }
        butts.Clear();
    }

    public override void Update()
    {
        base.Update();

        if (initialized == false)
        {
            // While file operations are busy nothing happens, so the save list is read only after
            // loading ends.
            if (pan.PlatformManager.IsFileOpsBusy())
            {

            }
            else
            {
               
                
                InitializeLoadScreen();
            }
        }
    }

    void InitializeLoadScreen()
    {
        loadingWarning.SetActive(false);
        initialized = true;
        if (MainCore.instance.userSaveFiles.Count == 0)
        {
            noFileWarning.SetActive(true);
        }

        // The extra last slot holds the exit button; with zero saves the array holds only that
        // button.
        this.buttonSet = new Selectable[MainCore.instance.userSaveFiles.Count + 1];

        int count = 0;

        foreach (SaveDataHelper shelp in MainCore.instance.userSaveFiles)
        {
            GameObject newButt = Instantiate(thumbuttRef,thumbuttRef.transform.position, thumbuttRef.transform.rotation, thumbuttRef.transform.parent);

            RectTransform tslot = newButt.GetComponent<RectTransform>();
            Selectable slot = newButt.GetComponent<Selectable>();

            PlayerGameSlotButton gameSlot = newButt.GetComponent<PlayerGameSlotButton>();

            string _nameCompleted = shelp.filename;
            // Drops everything from the first dot on, so "slot1.sav" becomes "SLOT1"; a dot at
            // index 0 fails the check and the name is kept whole.
            if (shelp.filename.IndexOf(".")>0)
            {
                _nameCompleted = shelp.filename.Substring(0, shelp.filename.IndexOf("."));
            }

            _nameCompleted = _nameCompleted.ToUpper();
            // The stored Difficulty value indexes difficultyIcons directly, so it must lie within
            // that array's bounds.
            gameSlot.GetData(_nameCompleted, shelp.GetInt("STORED_PROFIT", 0), shelp.GetInt("CHAPTER", 1), difficultyIcons[shelp.GetInt("Difficulty", 0)] );

            Vector2 thisPos = tslot.anchoredPosition;
            // Each clone moves down one scaled height per clone already placed: with height 80 and
            // scale 1, the third clone (butts.Count 2) sits 160 units below the template.
            thisPos.y -= tslot.sizeDelta.y * butts.Count * tslot.localScale.y;
            tslot.anchoredPosition = thisPos;
            butts.Add(newButt);

            newButt.SetActive(true);

            buttonSet[count] = slot;
            count++;
        }

        buttonSet[buttonSet.Length-1] = this.exitButton;
        CheckCurrentButtonsList(buttonSet);
    }

    public void LoadFileByButt(GameObject butt)
    {
        for(int i=0; i<butts.Count;i++)
        {
            if ( butt == butts[i])
            {
                // Index i in butts matches index i in userSaveFiles, because both were filled in
                // the same loop.
                CurrentSaveData.SelectCurrentData(MainCore.instance.userSaveFiles[i]);
                MainCore.GoToCampaignScene();
                this.gameObject.SetActive(false);
                return;
            }
        }
    }

    // SetSaveFile
    public static SaveDataHelper SetSaveFile(string s)
    {
        SDF_Parent saveFile = JsonUtility.FromJson<SDF_Parent>(s);
        SaveDataHelper sdh = new SaveDataHelper();

        // A null parse result still returns a new, empty SaveDataHelper rather than null.
        if (saveFile == null)
        {
            Debug.Log("loaded null file");
            return sdh;
        }

        sdh.items = saveFile.items;
        sdh.m_ConfigItemsToSave = saveFile.m_ConfigItemsToSave;
        sdh.filename = saveFile.filename;
        sdh.LoadFromArray();

        return sdh;
    }
}
