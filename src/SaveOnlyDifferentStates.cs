/*
 * Writes a state index under the same key rule as SaveObjectDifferentStates but never reads it
 * back, since DoLoadSave stays the empty base method. Until SaveWasTriggered is called, it writes
 * 0.
 */
using UnityEngine;

public class SaveOnlyDifferentStates : SaveBasic {
    public string m_ObjectID = "";
    public bool m_RegisterAsSceneSave = true;

    int m_SaveWasTriggered = 0;
    
    public override void DoUpdateSave()
    {
        if (m_RegisterAsSceneSave)
        {
            SaveManager.Instance.AddInt(this.gameObject.scene.name + m_ObjectID, m_SaveWasTriggered);
        }
        else
        {
            SaveManager.Instance.AddInt(m_ObjectID, m_SaveWasTriggered);
        }
    }
    /// <summary>
    /// Einklinken in Eventreihenfolge
    /// </summary>
    public void SaveWasTriggered(int saveIndex)
    {
        m_SaveWasTriggered = saveIndex;
        }
    public void SaveCancel()
    {
        m_SaveWasTriggered = 0;
        }
}
