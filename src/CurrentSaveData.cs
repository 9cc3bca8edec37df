/*
 * Static front for one shared SaveDataHelper that callers add entries to and read them from. Save
 * first runs the scene SaveManager's DoUpdateSave, then copies the entries into the array field,
 * serializes the whole helper to JSON with JsonUtility and passes it to PlatformManager.WriteSave
 * under the helper's filename while showing the saving message. SaveCompleteCall then looks up
 * that file's state and either calls Save again, at most three times in a row, or shows the saved
 * message.
 */
using UnityEngine;


using pan;


public class CurrentSaveData
{

    public static SaveDataHelper currentData=new SaveDataHelper();
    static int saveRetries;
    /// <summary>
    /// Only the reference is stored, so later Add calls change the passed object itself.
    /// </summary>
    public static void SelectCurrentData(SaveDataHelper newSaveDataFormat){
        currentData = newSaveDataFormat;
    }
    public static void CreateEmptySaveData(string filename="default"){
        Debug.Log("-=create empty save data=-");
        currentData = new SaveDataHelper();
        currentData.filename = filename;
    }

    public static void AddFloat(string attribute, float value){
        currentData.AddString(attribute, value.ToString() ?? "");
    }

    internal static void AddInt(string key, int value)
    {
        currentData.AddInt(key,value);
    }

    public static void AddString(string attribute, string value)
    {
        currentData.AddString(attribute, value);
    }

    public static string GetString(string attribute, string standardValue)
    {
        return currentData.GetString(attribute, standardValue);
    }

    internal static int GetInt(string key, int standardValue = 0)
    {
        return currentData.GetInt(key, standardValue);
    }

    internal static void AddVector3(string key, Vector3 v3)
    {
        currentData.AddVector3(key, v3);
    }

    internal static Vector3 GetVector3(string key)
    {
        return currentData.GetVector3(key);
    }

    internal static Vector3 GetVector3(string key, Vector3 standardValue)
    {
        return currentData.GetVector3(key, standardValue);
        
    }

    internal static void Save(  )
    {
        if (SaveManager.Instance && SaveManager.Instance.DoUpdateSave != null)
            SaveManager.Instance.DoUpdateSave();
        // Brings items up to date with the list before serializing, so a reader using
        // LoadFromArray gets the current entries.
        currentData.SaveToArray();

        string json = JsonUtility.ToJson(currentData);
        Debug.Log("saving?");
        PlatformManager.WriteSave(currentData.filename, json, SaveCompleteCall);
        PlayerHUD.ShowSavingGameMessage();
    }
    static void SaveCompleteCall() {
        // check if savefile is written successfully 
        FileData savefile = pan.PlatformManager.instance.GetGameFiles()[currentData.filename];
        
        Debug.Log("save complete. success: "+!savefile.HasSaveProblem());
        if (savefile.HasSaveProblem()){
            // Each retry repeats the whole Save, refreshing items and showing the saving message
            // again; after the third the saving message is left to time out.
            if (saveRetries++ < 3)
                Save();
            else
                saveRetries = 0;
        }else{
            saveRetries = 0;
            PlayerHUD.ShowSavedGameMessage();
        }
        
    }

}
