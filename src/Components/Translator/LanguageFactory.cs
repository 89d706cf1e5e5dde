/*
 * Builds the translation asset name from the configured language, which triggers the configuration
 * load on first use.
 */
using LibraryMobileApp.Components.Configuration;

namespace LibraryMobileApp.Components.Translator
{
    public class LanguageFactory : ILanguageFactory
    {
        private const string JsonExtension = ".json";
        private readonly IConfig _config;

        public LanguageFactory(IConfig config)
        {
            _config = config;
        }

        public string GetLanguageFilename()
        {
            // Language "de" gives "de.json"; a null language gives ".json".
            return $"{_config.GetConfig().Language}{JsonExtension}";
        }
    }
}
