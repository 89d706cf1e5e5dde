/*
 * Contract for device and app settings: the loaded instance configuration, connectivity, runtime
 * platform, and the platform cookie with its scope.
 */
using System.Net;
using Xamarin.Essentials;

namespace LibraryMobileApp.Components.Configuration
{
    public interface IConfig
    {
        InstanceConfig GetConfig();
        NetworkAccess NetworkAccess { get; }
        string DeviceInfo { get; }
        string PlatformType { get; }
        CookieContainer Cookies { get; }
        System.Uri UriCookie { get; }
        Cookie Cookie { get; }
    }
}
