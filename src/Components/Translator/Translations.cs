/*
 * UI strings shown on error pages and notification pop-ups, filled from the translation JSON.
 */
namespace LibraryMobileApp.Components.Translator
{
    public class Translations
    {
        public string SomethingWentWrong { get; set; }
        public string PleaseCheckConnection { get; set; }
        public string Retry { get; set; }
        public string Dismiss { get; set; }
        public string ViewPublication { get; set; }
    }
}
