/*
 * Loads a localisation table from a JSON resource and serves strings by key in the current
 * language, raising onLanguageChanged when the language changes. Awake counts every row in every
 * group, then flattens the rows into textDataList, with textDataDic mapping each row's first
 * column to its position. Each TextData holds one string per language, indexed by Language value.
 * Keys ending in "_number" form sequences: GetIndexedText, GetTextSequenceLength and GetRandomText
 * rebuild neighbouring keys from the part before the last underscore. Lookups go through the
 * static instance, and an unknown key is returned as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine;


[System.Serializable()]
public class TextData
{
	/// <summary>
	/// One slot per entry of LanguageExtension.languages; both indexers cast Language to int, so
	/// each enum value must be a valid array position.
	/// </summary>
	string[] texts = new string[LanguageExtension.languages.Length];

	public string this[Language lang] { get { return this[(int) lang]; } set { this[(int) lang] = value; } }
	public string this[int lang] { get { return texts[lang]; } set { texts[lang] = value; } }

}

public class StringMap : MonoBehaviour
{


	public static Action onLanguageChanged;
	public static StringMap instance;
	static Language _language = Language.English;

	public string jsonFileAddress = "Textdata";
	Dictionary<string, int> textDataDic;
	TextData[] textDataList;
	JSONNode jsonData;
	public FontData fontData;
	public Font standardFont;
	static Language language
	{
		get { return _language; }
		set
		{
			_language = value;
			// The new value is always stored, but the event fires only for values from 0 up to
			// lastLanguage.
			if(value >= 0 && value <= LanguageExtension.lastLanguage)
				onLanguageChanged?.Invoke();
		}
	}

	public static bool IsContraryDirectionWriting()
	{
		return language == Language.Thai;
	}

	void Awake() 	{
		// A second copy disables itself, keeping the first instance and its table.
		if (instance)
		{
			enabled = false;
			return;
		}
		instance = this;

		loadJson();

		// Counted first so the flat array can be sized exactly before it is filled.
		int size = getJsonNodesSize();

		textDataList = new TextData[size];

		textDataDic = new Dictionary<string, int>(); // ID, textDataList index

		int i = 0;
		int k = 0;


		// The JSON is a list of groups of rows; both loops stop when indexing past the end
		// compares equal to null.
		while (jsonData[i] != null)
		{
			int j = 0;
			while (jsonData[i][j] != null)
			{
				// k runs across all groups, e.g. the second row of the second group after a 3-row
				// first group gets 4; Dictionary.Add throws on a repeated key, so keys must be
				// unique across the file.
				textDataDic.Add(jsonData[i][j][0], k); // 0 column = 'key'

				textDataList[k] = new TextData();
				foreach(var lang in LanguageExtension.languages)
				{
					// Each language's text is read from the row column named by that language's
					// locale code.
					textDataList[k][lang] = jsonData[i][j][LanguageExtension.LocaleCode(lang)];
				}
				j++;
				k++;
			}
			i++;
		}
	}

	/// <summary>
	/// Walks the table exactly as Awake does, so the count equals the final k.
	/// </summary>
	int getJsonNodesSize()
	{
		int length = 0;
		int i = 0;
		while (jsonData[i] != null)
		{
			int j = 0;
			while (jsonData[i][j] != null)
			{
				j++;
				length++;
			}
			i++;
		}
		return length;
	}

	void loadJson()
	{
		// my json files should be in 'Resources' folder!!!
		TextAsset txt = (TextAsset)Resources.Load(jsonFileAddress);
		string jsonString = txt.ToString();
		jsonData = JSON.Parse(jsonString.Trim());
	}

	internal List<string> GetLookupListFor(string prefix)
	{
		List<string> result = new List<string>();

		// Collects prefix0, prefix1, … and stops at the first missing number, e.g. hint0 and hint1
		// present with hint2 absent gives two keys; if prefix0 is absent, the list is empty.
		for(int i = 0; instance.textDataDic.ContainsKey(prefix + i.ToString()); i++)
		{
			result.Add(prefix + i.ToString());
		}

		return result;
	}

	internal static void UpdateTextField(Text txt, string str) {
		txt.text = str;
		UpdateTextField(txt);
	}

	internal static void UpdateTextField(Text txt) {
		var val = IsContraryDirectionWriting();
	}

	internal static int GetLanguageIndex()
	{
		return (int)language;
	}

	public static Language GetLanguage()
	{
		return language;
	}

	public static void SetLanguage(Language lang)
	{
		instance.UpdateLanguage(lang);
	}

	public static void SetLanguage(SystemLanguage lang)
	{
		instance.UpdateLanguage(LanguageExtension.ToLanguage(lang));
	}

	public void jumpToNextLanguage(bool next)
	{
		Language thisLang = language;
		if(next)
		{
			// Going forward past the last language wraps to English; going back below 0 wraps to
			// lastLanguage.
			thisLang = (Language)((int)thisLang + 1);
			if((int)thisLang >= LanguageExtension.languages.Length)
			{
				thisLang = Language.English;
			}
		}
		else
		{
			thisLang = (Language)((int)thisLang - 1);

			if((int)thisLang < 0)
			{
				thisLang = LanguageExtension.lastLanguage;
			}
		}
		// Assigned through the property so onLanguageChanged fires.
		language = thisLang;
	}

	public void SetLanguageIndexByGeneralManager(int langIndex)
	{
		foreach (int i in Enum.GetValues(typeof(Language)) )
		{
			Console.WriteLine(String.Format(" {0}", i));
		}

		// Enum.GetValues gives the Language values sorted by value, so langIndex picks by that
		// position, and an out-of-range index throws.
		language = (Enum.GetValues(typeof(Language)) as Language[])[langIndex];
	}

	void UpdateLanguage(Language lang)
	{
		language = lang;
	}

	internal static string GetIndexedText(string key, int cindex, out string moodTag) 
	{
		moodTag = "";

		if (instance == null)
		{
			return("instance null");
		}
		if (key == null)
		{
			return("Arg Null");
		}


		if (instance.textDataDic.ContainsKey (key)) {

			// Swaps the numeric suffix for cindex, e.g. "intro_3" with cindex 1 becomes "intro_1";
			// that rebuilt key must exist in the table.
			int underbarIndex = key.LastIndexOf ("_");

			string newKey = key.Substring (0, underbarIndex) + "_" + cindex.ToString ();
			// The mood tag comes from the same row's MOOD column.
			moodTag = instance.textDataList [instance.textDataDic [newKey]][Language.MOOD];
			return instance.textDataList [instance.textDataDic [newKey]][language];
		} else {
			return key ?? "";
		}
	}

	internal static int GetTextSequenceLength(string key)
	{
		if (instance == null)
		{
			return (-1);
		}
		if (key == null)
		{
			return (-1);
		}

		List<int> keyList = new List<int>();

		if (instance.textDataDic.ContainsKey (key)) {

			int underbarIndex = key.LastIndexOf ("_");

			string initKey = key.Substring (0, underbarIndex);
			// The text after the last underscore must parse as an integer, or int.Parse throws.
			int indexNumberCountNext = int.Parse(key.Substring(underbarIndex + 1, key.Length - (underbarIndex + 1)));

			keyList.Add (indexNumberCountNext);
			indexNumberCountNext++;
			bool active = true;
			// Counts consecutive keys from the given number upward, e.g. starting at talk_2 with
			// talk_3 and talk_4 present and talk_5 absent yields 3. Lower numbers are not counted.
			while (active)
			{
				var nextKey =  initKey + "_" + indexNumberCountNext.ToString ();
				if (instance.textDataDic.ContainsKey(nextKey))
				{
					keyList.Add (indexNumberCountNext);
				}
				else
				{
					active = false;
				}


				indexNumberCountNext++;
			}
			return(keyList.Count);
		}

		// -1 also covers a key that is not in the table.
		return (-1);
	}

	internal static string GetRandomText(string key, out string moodTag)
	{


		moodTag = "";
		if (instance == null)
		{
			return("instance null");
		}
		if (key == null)
		{
			return("Arg Null");
		}

		List<int> keyList = new List<int>();

		if (instance.textDataDic.ContainsKey (key)) {

			int underbarIndex = key.LastIndexOf ("_");

			string initKey = key.Substring (0, underbarIndex);
			int indexNumberCountNext = int.Parse(key.Substring(underbarIndex + 1, key.Length - (underbarIndex + 1)));

			keyList.Add (indexNumberCountNext);
			indexNumberCountNext++;
			bool active = true;
			while (active)
			{
				var nextKey =  initKey + "_" + indexNumberCountNext.ToString ();
				if (instance.textDataDic.ContainsKey(nextKey))
				{
					keyList.Add (indexNumberCountNext);
				}
				else
				{
					active = false;
				}


				indexNumberCountNext++;
			}

			// Picks one of the collected suffix numbers through zl.Utils.Random and rebuilds the
			// key from it.
			int i = keyList[zl.Utils.Random(0,keyList.Count)];

			string newKey = initKey + "_" + i.ToString ();
			moodTag = instance.textDataList [instance.textDataDic [newKey]][Language.MOOD];
			return instance.textDataList [instance.textDataDic [newKey]][language];
		} else {
			return key ?? "";
		}

	}

	internal static string GetText(string key, out string moodTag) 
	{
		moodTag = "";
		if (instance == null)
		{
			return("instance null");
		}
		if (key == null)
		{
			return("Arg Null");
		}

		if (instance.textDataDic.ContainsKey (key)) {
			moodTag = instance.textDataList [instance.textDataDic [key]][Language.MOOD];
			return instance.textDataList [instance.textDataDic [key]][language];
		} else {
			return key ?? "";
		}
	}
	/// <summary>
	/// Same lookup as GetText, but without the mood tag.
	/// </summary>
	internal static string getText(string key) {
		if (instance == null)
			{
				return("instance null");
			}
			if (key == null)
			{
				return ("Arg Null");
			}

			if (instance.textDataDic.ContainsKey (key)) {
				return(instance.textDataList [instance.textDataDic [key]][language]);
			} else {
				return(key ?? "");
			}
	}
	/// <summary>
	/// Maps the device language to a Language value, with both Chinese and ChineseTraditional
	/// mapped to traditional and every unlisted language mapped to English. It goes through
	/// instance, so Awake must have run.
	/// </summary>
	internal static void SetLanguageBySystem()
	{
		if( Application.systemLanguage == SystemLanguage.Portuguese )
		{
			SetLanguage(Language.Portuguese);
		}
		else if( Application.systemLanguage == SystemLanguage.German )
		{
			SetLanguage(Language.German);
		}
		else if( Application.systemLanguage == SystemLanguage.ChineseSimplified )
		{
			SetLanguage(Language.ChineseSimplified);
		}
		else if( Application.systemLanguage == SystemLanguage.Italian )
		{
			SetLanguage(Language.Italian);
		}
		else if( Application.systemLanguage == SystemLanguage.Russian )
		{
			SetLanguage(Language.Russian);
		}
		else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional )
		{
			SetLanguage(Language.ChineseTraditional);
		}
		else if( Application.systemLanguage == SystemLanguage.Thai ) // thai
		{
			SetLanguage(Language.Thai);
		}
		else if( Application.systemLanguage == SystemLanguage.Spanish ) // Spanish
		{
			SetLanguage(Language.Spanish);
		}
		else if( Application.systemLanguage == SystemLanguage.Japanese ) // Japanese
		{
			SetLanguage(Language.Japanese);
		}
		else if( Application.systemLanguage == SystemLanguage.Korean ) // Korean
		{
			SetLanguage(Language.Korean);
		}
		else if( Application.systemLanguage == SystemLanguage.Polish )
		{
			SetLanguage(Language.Polish);
		}
		else if( Application.systemLanguage == SystemLanguage.French )
		{
			SetLanguage(Language.French);
		}
		else if( Application.systemLanguage == SystemLanguage.Turkish )
		{
			SetLanguage(Language.Turkish);
		}
		else
		{
			SetLanguage(Language.English);
		}
	}
}
