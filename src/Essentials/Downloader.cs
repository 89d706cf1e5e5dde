using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using LibraryMobileApp.Contracts;
using Xamarin.Essentials;

namespace LibraryMobileApp.Essentials
{
    /// <summary>
    /// Saves a URL's content into the app's data folder, once the user allows writing to storage.
    /// </summary>
    public class Downloader : IDownloader
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly IPermissionManager _permissionManager;

        public Downloader(IPermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
        }

        public async Task<bool> DownloadFile(string url, string filename)
        {
            if (await _permissionManager.RequestPermission<Permissions.StorageWrite>() != PermissionStatus.Granted)
                return false;

            try
            {
                var content = await HttpClient.GetByteArrayAsync(url);
                await File.WriteAllBytesAsync(Path.Combine(FileSystem.AppDataDirectory, filename), content);
                return true;
            }
            catch (HttpRequestException)
            {
                // An error status, or no answer from the server.
                return false;
            }
        }
    }
}
