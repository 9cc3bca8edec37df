/*
 * Stores which of several states an object is in as a one-based index into m_SaveEvents, using the
 * same key rule as SaveObject. On load, the event for the stored index runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class SaveObjectDifferentStates : SaveBasic {

    public string m_ObjectID = "";
    public bool m_RegisterAsSceneSave = true;
    public UnityEvent[] m_SaveEvents;

    int m_SaveWasTriggered = 0;

    public override void DoLoadSave()
    {
        if (m_RegisterAsSceneSave)
        {
            m_SaveWasTriggered = SaveManager.Instance.GetInt(this.gameObject.scene.name + m_ObjectID, 0);
        }
        else
        {
            m_SaveWasTriggered = SaveManager.Instance.GetInt(m_ObjectID, 0);
        }

        // Zero means no state and invokes nothing, while index 2 runs m_SaveEvents[1]. A stored
        // value above the array length, or a negative one, throws IndexOutOfRangeException.
        if (m_SaveWasTriggered != 0)
        {
            m_SaveEvents[m_SaveWasTriggered - 1].Invoke();
        }
    }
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
