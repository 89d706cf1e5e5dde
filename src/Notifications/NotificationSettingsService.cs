using LibraryMobileApp.Components.Configuration;
using LibraryMobileApp.Contracts;
using LibraryMobileApp.Notifications.Constants;
using Xamarin.Forms;

namespace LibraryMobileApp.Notifications
{
    /// <summary>
    /// Reads the library's push cookie, which the site sets in the web view.
    /// </summary>
    public class NotificationSettingsService : INotificationSettingsService
    {
        private readonly IConfig _config;

        public NotificationSettingsService(IConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// True when the library's "pushnotifications" cookie in the web view is true.
        /// </summary>
        public bool UpdateNotificationCookie(WebView webView)
        {
            var cookie = webView.Cookies?.GetCookies(_config.UriCookie)[LocalStorageKeys.PushEnabled];
            return bool.TryParse(cookie?.Value, out var enabled) && enabled;
        }
    }
}
