/*
 * The languages of the text tables, numbered from zero without gaps in the order of
 * LanguageExtension's locale codes; MOOD is last.
 */
public enum Language
{
    English,
    Portuguese,
    ChineseSimplified,
    ChineseTraditional,
    German,
    French,
    Italian,
    Spanish,
    Turkish,
    Russian,
    Polish,
    Thai,
    Korean,
    Japanese,
    MOOD
}
