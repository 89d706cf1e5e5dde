/*
 * Supplies device and app settings. It reads a bundled JSON configuration once through the
 * injected file reader, caches the parsed result, and derives the library address from it to scope
 * the platform cookie. Network state and runtime platform come straight from Xamarin on each read.
 * GetConfig must have loaded the configuration before UriCookie or Cookie is read, because both
 * dereference the cached data.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Device = Xamarin.Forms.Device;

namespace LibraryMobileApp.Components.Configuration
{
    public class ConfigDevice : IConfig
    {
        private ConfigDto _configurationData;
        private readonly IConfigFileReader _configFileReader;
        public const string PlatformCookieName = "platformType";
        public const string PlatformCookieValue = "Xamarin";
        /// <summary>
        /// Name of the packaged asset to load; changing it after a successful GetConfig has no
        /// effect because the result is cached.
        /// </summary>
        public string FilePath { get; set; } = "ConfigurationRelease.json";

        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;
        public string DeviceInfo => Device.RuntimePlatform;
        public string PlatformType => PlatformCookieValue;
        /// <summary>
        /// Each read builds a new, empty container, so cookies added to one instance are not seen
        /// through the next read.
        /// </summary>
        public CookieContainer Cookies => new CookieContainer();

        public Uri UriCookie => new Uri(_configurationData.InstanceConfig.UrlLibrary, UriKind.RelativeOrAbsolute);
        
        /// <summary>
        /// Sends "platformType" = "Xamarin" to the library site, valid for every path on the
        /// library's host.
        /// </summary>
        public Cookie Cookie => new Cookie
        {
            Name = PlatformCookieName,
            Value = PlatformType,
            Domain = UriCookie.Host,
            Path = "/" 
        };


        public ConfigDevice(IConfigFileReader configFileReader)
        {
            _configFileReader = configFileReader;
        }

        public InstanceConfig GetConfig()
        {
            // Blocks the caller until the file is read and parsed. If the file parses to null, the
            // cache stays empty, null is returned and the next call reads the file again. Read or
            // parse failures surface from Wait as an AggregateException.
            if (_configurationData == null)
                Task.Run(async () =>
                {
                    using var stream= await _configFileReader.ReadConfigFile(FilePath);
                    using var reader = new StreamReader(stream);
                    var resourceFileContents = await reader.ReadToEndAsync();
                    _configurationData = JsonConvert.DeserializeObject<ConfigDto>(resourceFileContents);
                }).Wait();
            return _configurationData?.InstanceConfig;
        }
    }
}
