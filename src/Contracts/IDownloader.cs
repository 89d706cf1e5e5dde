/*
 * Contract for downloading a url to a named file and reporting success.
 */
using System.Threading.Tasks;

namespace LibraryMobileApp.Contracts
{
    public interface IDownloader
    {
        Task<bool> DownloadFile(string url, string filename);
    }
}
