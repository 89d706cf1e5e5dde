/*
 * Per-instance settings: country, UI language and the library site address.
 */
namespace LibraryMobileApp.Components.Configuration
{
    public class InstanceConfig
    {
        public string Country { get; set; }

        public string Language { get; set; }

        public string UrlLibrary { get; set; }
    }
}
