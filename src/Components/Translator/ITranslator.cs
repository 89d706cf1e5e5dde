/*
 * Contract for loading the UI translation strings.
 */
namespace LibraryMobileApp.Components.Translator
{
    public interface ITranslator
    {
        Translations LoadTranslations();
    }
}
