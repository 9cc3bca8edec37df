/*
 * The platform's language numbering that PlatformBase.GetSystemLanguage reports.
 */
public class LanguageManager
{
    /// <summary>
    /// Numbered differently from Language (Spanish is 2 here but 7 there), so a value cast straight
    /// across names another language.
    /// </summary>
    public enum LanguageType
    {
        English,
        Portuguese,
        Spanish,
        French,
        FrenchCanada,
        Italian,
        German,
        Japanese,
        Korean,
        ChineseTraditional,
        ChineseSimplified,
        Dutch,
        Turkish,
        Arabic,
        Russian
    }
}
