/*
 * Translates between Unity system languages, the game's Language values and short locale code
 * strings. The static constructor builds two lookup arrays indexed by enum integer value, one per
 * SystemLanguage and one per Language, while a fixed dictionary handles the reverse lookup from
 * code to Language. The dictionary and the constructor's switch must list the same code for each
 * language, or the two directions disagree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LanguageExtension
{
	/// <summary>
	/// Reverse of the locale code table; keys match exactly and case-sensitively.
	/// </summary>
	private static Dictionary<string, Language> localeCodeLanguages = new Dictionary<string, Language>
	{
		{
			"EN-US",
			Language.English
		},
		{
			"PT-BR",
			Language.Portuguese
		},
		{
			"ZH-CN",
			Language.ChineseSimplified
		},
		{
			"ZH-TW",
			Language.ChineseTraditional
		},
		{
			"DE",
			Language.German
		},
		{
			"F",
			Language.French
		},
		{
			"I",
			Language.Italian
		},
		{
			"S",
			Language.Spanish
		},
		{
			"TR",
			Language.Turkish
		},
		{
			"RU",
			Language.Russian
		},
		{
			"PL",
			Language.Polish
		},
		{
			"TH",
			Language.Thai
		},
		{
			"KO",
			Language.Korean
		},
		{
			"JA",
			Language.Japanese
		},
		{
			"MOOD",
			Language.MOOD
		}
	};

	private static Language[] systemLanguages;

	private static string[] localeCodes;

	/// <summary>
	/// All Language values as returned by Enum.GetValues, sorted by numeric value.
	/// </summary>
	public static Language[] languages;

	public static Language lastLanguage;

	static LanguageExtension()
	{
		// Sized to the largest SystemLanguage value plus one so every value is a valid index even
		// if the enum has gaps.
		systemLanguages = new Language[Enum.GetValues(typeof(SystemLanguage)).Cast<int>().Max() + 1];
		languages = Enum.GetValues(typeof(Language)) as Language[];
		// The highest-valued Language, since Enum.GetValues sorts by value.
		lastLanguage = languages[languages.Length - 1];
		foreach (SystemLanguage item in Enum.GetValues(typeof(SystemLanguage)) as SystemLanguage[])
		{
			switch (item)
			{
			case SystemLanguage.Portuguese:
				systemLanguages[(int)item] = Language.Portuguese;
				break;
			case SystemLanguage.English:
				systemLanguages[(int)item] = Language.English;
				break;
			// Both the generic and the simplified Chinese settings map to simplified Chinese.
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				systemLanguages[(int)item] = Language.ChineseSimplified;
				break;
			case SystemLanguage.ChineseTraditional:
				systemLanguages[(int)item] = Language.ChineseTraditional;
				break;
			case SystemLanguage.German:
				systemLanguages[(int)item] = Language.German;
				break;
			case SystemLanguage.French:
				systemLanguages[(int)item] = Language.French;
				break;
			case SystemLanguage.Italian:
				systemLanguages[(int)item] = Language.Italian;
				break;
			case SystemLanguage.Spanish:
				systemLanguages[(int)item] = Language.Spanish;
				break;
			case SystemLanguage.Turkish:
				systemLanguages[(int)item] = Language.Turkish;
				break;
			case SystemLanguage.Russian:
				systemLanguages[(int)item] = Language.Russian;
				break;
			case SystemLanguage.Polish:
				systemLanguages[(int)item] = Language.Polish;
				break;
			case SystemLanguage.Thai:
				systemLanguages[(int)item] = Language.Thai;
				break;
			case SystemLanguage.Korean:
				systemLanguages[(int)item] = Language.Korean;
				break;
			case SystemLanguage.Japanese:
				systemLanguages[(int)item] = Language.Japanese;
				break;
			// Any system language without its own case, including Unknown, falls back to English.
			default:
				systemLanguages[(int)item] = Language.English;
				break;
			}
		}
		// Indexed by Language integer value, so this requires Language values to run from zero
		// upward without gaps.
		localeCodes = new string[languages.Length];
		foreach (Language language in languages)
		{
			switch (language)
			{
			case Language.Portuguese:
				localeCodes[(int)language] = "PT-BR";
				break;
			case Language.English:
				localeCodes[(int)language] = "EN-US";
				break;
			case Language.ChineseSimplified:
				localeCodes[(int)language] = "ZH-CN";
				break;
			case Language.ChineseTraditional:
				localeCodes[(int)language] = "ZH-TW";
				break;
			case Language.German:
				localeCodes[(int)language] = "DE";
				break;
			case Language.French:
				localeCodes[(int)language] = "F";
				break;
			case Language.Italian:
				localeCodes[(int)language] = "I";
				break;
			case Language.Spanish:
				localeCodes[(int)language] = "S";
				break;
			case Language.Turkish:
				localeCodes[(int)language] = "TR";
				break;
			case Language.Russian:
				localeCodes[(int)language] = "RU";
				break;
			case Language.Polish:
				localeCodes[(int)language] = "PL";
				break;
			case Language.Thai:
				localeCodes[(int)language] = "TH";
				break;
			case Language.Korean:
				localeCodes[(int)language] = "KO";
				break;
			case Language.Japanese:
				localeCodes[(int)language] = "JA";
				break;
			case Language.MOOD:
				localeCodes[(int)language] = "MOOD";
				break;
			}
		}
	}

	/// <summary>
	/// Returns the code stored by the constructor; a Language with no case there yields null.
	/// </summary>
	public static string LocaleCode(this Language lang)
	{
		return localeCodes[(int)lang];
	}

	/// <summary>
	/// An unknown code leaves value at its default, so this returns the Language whose value is
	/// zero rather than failing; a null code throws ArgumentNullException.
	/// </summary>
	public static Language LocaleCodeLanguage(string localeCode)
	{
		Language value;
		localeCodeLanguages.TryGetValue(localeCode, out value);
		return value;
	}

	/// <summary>
	/// Constant-time lookup into the array built by the static constructor.
	/// </summary>
	public static Language ToLanguage(this SystemLanguage lang)
	{
		return systemLanguages[(int)lang];
	}
}
