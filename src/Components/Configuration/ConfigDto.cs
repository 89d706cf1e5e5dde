/*
 * Root shape of the configuration JSON, wrapping the instance settings.
 */
namespace LibraryMobileApp.Components.Configuration
{
    public class ConfigDto
    {
        public InstanceConfig InstanceConfig { get; set; }
    }
}
