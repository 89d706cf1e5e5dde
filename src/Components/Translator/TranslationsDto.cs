/*
 * Root shape of a translation JSON file, wrapping the strings.
 */
namespace LibraryMobileApp.Components.Translator
{
    public class TranslationsDto
    {
        public Translations Translations { get; set; }
    }
}
