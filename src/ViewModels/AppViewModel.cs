/*
 * Chooses the first page at startup and pushes it onto the navigation stack from the constructor
 * without awaiting the push.
 */
using LibraryMobileApp.Components.Configuration;
using LibraryMobileApp.Components.Storage;
using LibraryMobileApp.Notifications.Constants;
using LibraryMobileApp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LibraryMobileApp.ViewModels
{
    public class AppViewModel
    {
        public AppViewModel(NavigationPage navPage, IConfig config, ICookieStorage cookieStorage, Library libraryPage,
            Error errorPage)
        {
            // Offline, iOS gets the error page, and Android gets it only when there is no login
            // cookie for the library url. When online, or offline on Android with the cookie or on
            // another platform, the library page opens.
            if (config.NetworkAccess != NetworkAccess.Internet)
                if (config.DeviceInfo == Platforms.iOS ||
                    (config.DeviceInfo == Platforms.Android && !cookieStorage.HasLoginCookie(config.GetConfig().UrlLibrary)))
                {
                    navPage.Navigation.PushAsync(errorPage, false);
                    return;
                }

            navPage.Navigation.PushAsync(libraryPage);
        }
    }
}
