/*
 * Scene singleton whose typed add and get calls forward to CurrentSaveData's helper, the save that
 * is loaded and written to disk. It also carries the DoLoadSave and DoUpdateSave delegates that
 * SaveBasic components subscribe to: Start runs DoLoadSave once the scene is up, and
 * CurrentSaveData.Save runs DoUpdateSave before writing. SetCurrentSaveFile selects another save.
 */
using UnityEngine;
using System.Xml.Serialization;
using pan;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// This Singleton should be used for creating a valid save file.
/// How to use: Simple create a script in which you want to save an object. Use SaveManager.Instance.AddString("key","value") to save & use SaveManager.Instance.GetString("key","standardvalue") to load a schan.
/// We use Key Value pairs.
/// </summary>
public class SaveManager : MonoBehaviour {
    static public SaveManager instance;
	// Our current Save for the current Save interval.
	private SaveDataHelper currentSave { get { return CurrentSaveData.currentData; } set { CurrentSaveData.SelectCurrentData(value); } }
    public SaveList DoLoadSave;
    public SaveList DoUpdateSave;

	public void Awake() {
        // The first SaveManager to wake keeps both static references.
        if (!instance) {
            instance = this;
        }
        if (!m_Instance) {
            m_Instance = instance;
        }
    }

    void Start() {
        if (DoLoadSave != null) DoLoadSave();
    }
	
	/// <summary>
    /// Gets the instance.
    /// </summary>
    public static SaveManager Instance
	{
        get { 
			return m_Instance;
		}
	    
	}
    /// <summary>
    /// Adds an int value to the saveformat.
    /// </summary>
	public void AddInt(string attribute, int value){
		currentSave.AddInt(attribute, value);
	}
    /// <summary>
    /// Adds the bool value to the saveformat. ( converts the bool to a string in an internal way)
    /// </summary>
	public void AddBool(string attribute, bool value)
	{
		currentSave.AddBool(attribute, value);
	}

	public void AddString(string attribute, string value)
	{
		currentSave.AddString(attribute, value);
	}

	// Ruft den Speicherstend mit einem bestimmten Attribut ab.
	// return standardValue: falls das Attribut nicht gefunden werden konnte wird die Standardvalue als 
	// Returnwert gesendet. 
	public int GetInt(string attribute, int standardValue){
		return currentSave.GetInt(attribute, standardValue);
	}

	public bool GetBoolean(string attribute, bool standardValue)
	{
		return currentSave.GetBoolean(attribute, standardValue);
	}

	public string GetString(string attribute, string standardValue)
	{
		return currentSave.GetString(attribute, standardValue);
	}


    internal static void SetCurrentSaveFile(SaveDataFormat savedata)
    {
        // savedata must be a SaveDataHelper; for any other SaveDataFormat, the as cast leaves
        // no current save.
        instance.currentSave = savedata as SaveDataHelper ;
    }

    /// <summary>
    /// Because we have two singletons we use static variables aswell.
    /// </summary>
    private static SaveManager m_Instance;

	/// <summary>
	/// Both delegates take no arguments and return nothing, so handlers read and write through
	/// Instance themselves.
	/// </summary>
	public delegate void SaveList();
}
