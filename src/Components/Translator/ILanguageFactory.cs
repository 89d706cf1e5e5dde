/*
 * Contract for naming the translation file to load.
 */
namespace LibraryMobileApp.Components.Translator
{
    public interface ILanguageFactory
    {
        string GetLanguageFilename();
    }
}
