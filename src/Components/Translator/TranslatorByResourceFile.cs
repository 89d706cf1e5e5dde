/*
 * Loads UI strings from a bundled JSON file chosen by the language factory, such as "de.json" for
 * language "de". The same file reader that loads the configuration opens this file. The parsed
 * result is cached, so later calls return the same object without touching the file.
 */
using System.IO;
using System.Threading.Tasks;
using LibraryMobileApp.Components.Configuration;
using Newtonsoft.Json;

namespace LibraryMobileApp.Components.Translator
{
    public class TranslatorByResourceFile : ITranslator
    {
        private TranslationsDto _translationsData;
        private readonly IConfigFileReader _configFileReader;
        private readonly ILanguageFactory _languageFactory;

        public TranslatorByResourceFile(IConfigFileReader configFileReader, ILanguageFactory languageFactory)
        {
            _configFileReader = configFileReader;
            _languageFactory = languageFactory;
        }

        public Translations LoadTranslations()
        {
            // Loads synchronously on first use by blocking on the async read. A null parse leaves
            // the cache empty, so the file is read again next time; failures come out of Wait as
            // an AggregateException.
            if (_translationsData == null)
                Task.Run(async () =>
                {
                    using var stream= await _configFileReader.ReadConfigFile(_languageFactory.GetLanguageFilename());
                    using var reader = new StreamReader(stream);
                    var resourceFileContents = await reader.ReadToEndAsync();
                    _translationsData = JsonConvert.DeserializeObject<TranslationsDto>(resourceFileContents);
                }).Wait();

            // Null when the file parsed to null or lacked a Translations member.
            return _translationsData?.Translations;
        }
    }
}
