/*
 * Contract for the library page's state: web source, cookies, platform name, and the download and
 * notification-cookie services, with change notification.
 */
using System.ComponentModel;
using System.Net;

namespace LibraryMobileApp.Contracts
{
    public interface ILibraryViewModel : INotifyPropertyChanged
    {
        string WebViewSource { get; set; }

        CookieContainer Cookies { get; set; }

        string DeviceInfo { get; set; }

        IDownloader Downloader { get; set; }

        INotificationSettingsService NotificationManager { get; set; }
    }
}
