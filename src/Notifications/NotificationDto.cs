/*
 * Carries one notification's text and target url to the UI, with button captions taken from the
 * translator.
 */
using LibraryMobileApp.Components.Translator;

namespace LibraryMobileApp.Notifications
{
    public class NotificationDto
    {
        private readonly ITranslator _translator;

        /// <summary>
        /// Both captions go through the translator on every access; after the first load, it
        /// returns its cached strings.
        /// </summary>
        public string DismissTranslation => _translator.LoadTranslations().Dismiss;
        public string ViewPublicationTranslation => _translator.LoadTranslations().ViewPublication;
        public string Title { get; set; }
        public string Url { get; set; }
        public string Body { get; set; }
        public string Button { get; set; }

        public NotificationDto(ITranslator translator)
        {
            _translator = translator;
        }
    }
}
