/*
 * Abstracts opening a named packaged file as a stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace LibraryMobileApp.Components.Configuration
{
    public interface IConfigFileReader
    {
        Task<Stream> ReadConfigFile(string configFileName);
    }
}
