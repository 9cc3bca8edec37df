/*
 * Key/value store behind the save system, keeping every value as text in m_ConfigItemsToSave.
 * Typed Add methods convert values to text, and Get methods parse them back or return a caller
 * default when the key is missing. Vectors are split into three keys. LoadFromArray and
 * SaveToArray move entries between the list and the serialized items array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

public class SaveDataHelper : SDF_Parent {

	public void AddInt(string attribute, int value)
	{
		// Null or empty keys are ignored. An existing key is overwritten in place, so each key
		// appears at most once; otherwise the entry is appended. The other Add methods follow the
		// same rule.
		if(attribute == null || attribute == "") {			
			return;
		}
		foreach(SaveDataItem i in m_ConfigItemsToSave ) {
			if(i.key == attribute){
				i.value = value.ToString();
				return;
			}				
		}
		m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value.ToString()));
		return;
	}

	public void AddBool(string attribute, bool value)
	{
		if(attribute == null || attribute == "") {
			return;
		}
		foreach(SaveDataItem i in m_ConfigItemsToSave ) {
			if(i.key == attribute){
				i.value = value ? "1" : "0";
				return;
			}
		}
		m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value ? "1" : "0"));
		return;
	}

	public void AddString(string attribute, string value)
	{
		if(attribute == null || attribute == "") {
			return;
		}
		foreach(SaveDataItem i in m_ConfigItemsToSave ) {
			if(i.key == attribute){
				i.value = value;
				return;
			}
		}
		m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value));
		
		return;
	}

	/// <summary>
	/// Same insert-or-overwrite as the instance AddString, but it works on any SaveDataFormat
	/// passed in.
	/// </summary>
	public static void AddString(SaveDataFormat saveDataFormat, string attribute, string value)
	{
		if (attribute == null || attribute == "") {
			return;
		}
		foreach (SaveDataItem i in saveDataFormat.m_ConfigItemsToSave)
		{
			if (i.key == attribute)
			{
				i.value = value;
				return;
			}
		}
		saveDataFormat.m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value));

		return;
	}

    public void AddVector3(string attribute, Vector3 value)
    {
        // A vector named "pos" becomes the entries "pos.x", "pos.y" and "pos.z", each holding one
        // component as text.
        AddString(attribute+".x", value.x.ToString() ?? "");
        AddString(attribute + ".y", value.y.ToString() ?? "");
        AddString(attribute + ".z", value.z.ToString() ?? "");
    }

    public static void AddFloat(SaveDataFormat saveDataFormat, string attribute, float value)
    {
        AddString(saveDataFormat, attribute, value.ToString() ?? "");
    }

    public Vector3 GetVector3(string attribute, Vector3 toReturn)
    {
        if (m_ConfigItemsToSave.Count == 0)
        {
            return toReturn;
        }
        // Counts the components still to find, and the loop returns early once all three have
        // matched. Components that are not stored keep the passed value: with only pos.x = 2
        // stored and a default of (0,5,0), the result is (2,5,0). float.Parse throws on text that
        // is not a number.
        int i = 3;
        foreach (SaveDataItem saveData in m_ConfigItemsToSave)
        {
            if (attribute + ".x" == saveData.key)
            {
                toReturn.x = float.Parse(saveData.value);
                i--;
            }
            else if (attribute + ".y" == saveData.key)
            {
                toReturn.y = float.Parse(saveData.value);
                i--;
            }
            else if (attribute + ".z" == saveData.key)
            {
                toReturn.z = float.Parse(saveData.value);
                i--;
            }
            if (i <= 0) {
                return toReturn;
            }
        }
        return toReturn;
    }


    public Vector3 GetVector3(string attribute)
    {
        // Unlike the overload above, components that are not stored stay 0.
        Vector3 toReturn = Vector3.zero;
        if (m_ConfigItemsToSave.Count == 0)
        {
            return toReturn;
        }
        int i = 3;
        foreach (SaveDataItem saveData in m_ConfigItemsToSave)
        {
            if (attribute + ".x" == saveData.key)
            {
                toReturn.x = float.Parse(saveData.value);
                i--;
            }
            else if (attribute + ".y" == saveData.key)
            {
                toReturn.y = float.Parse(saveData.value);
                i--;
            }
            else if (attribute + ".z" == saveData.key)
            {
                toReturn.z = float.Parse(saveData.value);
                i--;
            }
            if (i <= 0)
            {
                return toReturn;
            }
        }
        return toReturn;
    }

    
    public string GetString(string attribute, string standardValue="")
	{
        string val = standardValue;
        if (m_ConfigItemsToSave.Count == 0)
        {
            return val;
        }
        // Scans the whole list and keeps the last match; a stored null comes back as null.
        foreach (SaveDataItem saveData in m_ConfigItemsToSave)
        {
            if (attribute == saveData.key)
            {
                val = saveData.value;
            }
        }

        return val;
    }

    internal void LoadFromArray()
    {
        
       
            // Drops the current entries and rebuilds the list from items. The item objects are
            // shared with the array, so a later overwrite through Add also changes the array
            // elements.
            m_ConfigItemsToSave = new List<SaveDataItem>();

        
       
        foreach ( SaveDataItem item in items )
        {
        
            m_ConfigItemsToSave.Add(item);
        }

    }

    internal void SaveToArray()
    {
        // ToArray copies the references into a new array, so entries added after this call are
        // missing from items until it runs again.
        items = m_ConfigItemsToSave.ToArray();
    }

    public int GetInt(string attribute, int standardValue){ 
		int val = standardValue;
		if(m_ConfigItemsToSave == null || m_ConfigItemsToSave.Count == 0)
		{
			return val;
		}
        foreach (SaveDataItem saveData in m_ConfigItemsToSave)
        {
            if (attribute == saveData.key)
            {
                // int.Parse throws on text that is not a whole number, such as "1.5" written
                // through a float method.
                val = int.Parse(saveData.value);
            }
        }

        return val;
    }

    public bool GetBoolean(string attribute, bool standardValue)
    {
        bool val = standardValue;
        if (m_ConfigItemsToSave.Count == 0)
        {
            return val;
        }
        foreach (SaveDataItem saveData in m_ConfigItemsToSave)
        {
            if (attribute == saveData.key)
            {
                // Any stored text other than "1" yields false rather than the default.
                val = saveData.value == "1" ? true : false;
            }
        }

        return val;
	}
}
