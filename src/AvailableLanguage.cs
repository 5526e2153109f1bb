/*
 * Four language values, numbered zero to three in declared order.
 */
namespace LocalizationLanguageSelector
{
    public enum AvailableLanguage
    {
        English,
        Polish,
        German,
        French
    }
}
