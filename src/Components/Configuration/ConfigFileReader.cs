/*
 * Opens a file bundled in the app package by name through Xamarin.Essentials and returns the
 * stream, which the caller must dispose.
 */
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LibraryMobileApp.Components.Configuration
{
    public class ConfigFileReader : IConfigFileReader
    {
        public async Task<Stream> ReadConfigFile(string configFileName)
        {
            return await FileSystem.OpenAppPackageFileAsync(configFileName);
        }
    }
}
