/*
 * Holds what the library page binds to, filled once in the constructor from the configuration: the
 * library address, the configured cookie container with the configured cookie added to it, the
 * platform text and the download and push-cookie services. Each property setter stores its value
 * through SetProperty, which raises PropertyChanged with that property's name.
 */
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using LibraryMobileApp.Components.Configuration;
using LibraryMobileApp.Contracts;

namespace LibraryMobileApp.ViewModels
{
    /// <summary>
    /// Backs the library page: the configured library address, the cookies sent there marking the
    /// app, the platform name and the services the web view hands its links to.
    /// </summary>
    public class LibraryViewModel : ILibraryViewModel
    {
        private string _webViewSource;
        private CookieContainer _cookies;
        private string _deviceInfo;
        private IDownloader _downloader;
        private INotificationSettingsService _notificationManager;

        public event PropertyChangedEventHandler PropertyChanged;

        public LibraryViewModel(IConfig config, IDownloader downloader, INotificationSettingsService notificationManager)
        {
            _webViewSource = config.GetConfig().UrlLibrary;
            _cookies = config.Cookies;
            // CookieContainer.Add(Cookie) throws when the cookie has no domain; a cookie with the
            // same name, domain and path replaces the one already held, so building the view model
            // again adds no second copy.
            _cookies.Add(config.Cookie);
            _deviceInfo = config.DeviceInfo;
            _downloader = downloader;
            _notificationManager = notificationManager;
        }

        public string WebViewSource
        {
            get => _webViewSource;
            set => SetProperty(ref _webViewSource, value);
        }

        public CookieContainer Cookies
        {
            get => _cookies;
            set => SetProperty(ref _cookies, value);
        }

        public string DeviceInfo
        {
            get => _deviceInfo;
            set => SetProperty(ref _deviceInfo, value);
        }

        public IDownloader Downloader
        {
            get => _downloader;
            set => SetProperty(ref _downloader, value);
        }

        public INotificationSettingsService NotificationManager
        {
            get => _notificationManager;
            set => SetProperty(ref _notificationManager, value);
        }

        /// <summary>
        /// There is no equality check, so setting the same value raises PropertyChanged again.
        /// CallerMemberName fills propertyName, so a call from the Cookies setter reports
        /// "Cookies".
        /// </summary>
        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
