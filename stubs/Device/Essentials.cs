// Stand-in for the phone's platform build of Xamarin.Essentials: only what the app calls, done with
// this machine's network and folders; what the phone would show the user is printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// Internet while this machine has a network interface up besides loopback; settable, so a
        /// test can take the phone offline.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } =
            NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory =>
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "AppData")).FullName;

        /// <summary>
        /// The app package's files lie in the app's folder.
        /// </summary>
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            return Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"Phone opens {uri}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            Console.WriteLine($"Phone dials {number}");
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"Phone writes a mail to {string.Join(", ", message.To)}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Permissions
    {
        private static readonly HashSet<Type> Granted = new HashSet<Type>();

        public abstract class BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        /// <summary>
        /// Denied until a request has granted the permission.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(Granted.Contains(typeof(TPermission)) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        /// <summary>
        /// The user taps Allow, and the phone remembers it.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            Granted.Add(typeof(TPermission));
            Console.WriteLine($"Phone grants {typeof(TPermission).Name}");
            return Task.FromResult(PermissionStatus.Granted);
        }
    }
}
