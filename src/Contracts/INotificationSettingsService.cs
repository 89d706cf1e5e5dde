/*
 * Contract for updating the notification cookie on a WebView.
 */
using Xamarin.Forms;

namespace LibraryMobileApp.Contracts
{
    public interface INotificationSettingsService
    {
        bool UpdateNotificationCookie(WebView webView);
    }
}
