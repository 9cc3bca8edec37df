/*
 * Serializable data shapes for a save. An entry is a string key and a string value. A format holds
 * entries both as a growable list and as a plain array, and a subclass adds a file name and a list
 * of nested child formats.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 


[Serializable]
public class SaveDataItem
{
	// Befehl I
	[SerializeField]
	public string key;
	
	// Befehl II
	[SerializeField]
	public string value;
	
	public SaveDataItem(string key, string value){
		this.key = key;
		this.value = value;
	}

}

[System.Serializable]
public class SDF_Parent : SaveDataFormat {
    /// <summary>
    /// Used as the file name when writing and as the lookup key when checking the written file,
    /// unless a caller sets it.
    /// </summary>
    public string filename="nofilename.fdpsav";
    [SerializeField]
    public List<SDF_Parent> childs = new List<SDF_Parent>();
}
	

[System.Serializable]
public class SaveDataFormat
{

	// Falls in der Levelkonfiguration unueber das Leveleditor irgendwas gespeichert wird, wird dies in dieses Array geschrieben. 
	[SerializeField]
	public List<SaveDataItem> m_ConfigItemsToSave = new List<SaveDataItem>();
	
	// Array fuer den Speicherbaren Zustand
	[SerializeField]
	public SaveDataItem[] items = new SaveDataItem[0];

}// SaveDataFormat
