/*
 * Saves one triggered flag per object: on load, a nonzero stored int runs m_SaveEvents and zero
 * runs m_DidntSaveEvents. The key is the scene name joined directly to m_ObjectID, so "Level1" and
 * "Door" give "Level1Door"; when scene registration is off, the key is m_ObjectID alone.
 */
using UnityEngine;
using UnityEngine.Events;


public class SaveObject : SaveBasic {

    public string m_ObjectID="";
    public bool m_RegisterAsSceneSave=true;
    public UnityEvent m_SaveEvents;
    public UnityEvent m_DidntSaveEvents;
    int m_SaveWasTriggered = 0;

    public override void DoLoadSave() { 
		if (m_RegisterAsSceneSave)
		{    m_SaveWasTriggered = SaveManager.Instance.GetInt(this.gameObject.scene.name+m_ObjectID, 0);
		}
		else
		{
			m_SaveWasTriggered = SaveManager.Instance.GetInt(m_ObjectID, 0);
		}

		if (m_SaveWasTriggered != 0)
        {
            m_SaveEvents.Invoke();
        }
		else
		{
            m_DidntSaveEvents.Invoke();
        }


	}
    public override void DoUpdateSave()
	{
		if (m_RegisterAsSceneSave)
		{
			SaveManager.Instance.AddInt(this.gameObject.scene.name+m_ObjectID, m_SaveWasTriggered);
		}
		else
		{
			SaveManager.Instance.AddInt(m_ObjectID, m_SaveWasTriggered);
		}
	}


	/// <summary>
	/// Einklinken in Eventreihenfolge
	/// </summary>
	public void SaveWasTriggered()
    {
        // Changes only the in-memory value, which is written on the next DoUpdateSave.
        m_SaveWasTriggered = 1;
    }
	public void SaveCancel()
	{
		m_SaveWasTriggered = 0;
	}
}
