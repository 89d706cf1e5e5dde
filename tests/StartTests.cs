/*
 * Checks which page the app shows at start, depending on platform, network and login cookie, and
 * that retrying from the error page opens the library once the network is back.
 */
using System;
using System.Net;
using LibraryMobileApp.Components.Storage;
using LibraryMobileApp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace LibraryMobileApp.Tests
{
    public class StartTests
    {
        [Fact]
        public void OnlineTheLibraryPageShowsTheLibraryMarkedAsTheApp()
        {
            var webView = Phone.Start(Device.Android, NetworkAccess.Internet).WebView();

            Assert.Equal(Phone.UrlLibrary, webView.Address());
            // The only cookie sent to the library is the one marking the app.
            Assert.Equal("platformType=Xamarin", webView.Cookies.GetCookieHeader(new Uri(Phone.UrlLibrary)));
        }

        [Fact]
        public void OfflineIosShowsTheErrorPage()
        {
            Assert.IsType<Error>(Phone.Start(Device.iOS, NetworkAccess.None).Shown());
        }

        [Fact]
        public void OfflineAndroidShowsTheLibraryOnlyWithTheLoginCookie()
        {
            Assert.IsType<Error>(Phone.Start(Device.Android, NetworkAccess.None).Shown());

            // With the login cookie for the library's address in the web cookie store, offline
            // Android opens the library instead of the error page.
            var webCookies = new CookieContainer();
            webCookies.Add(new Uri(Phone.UrlLibrary), new Cookie(ICookieStorage.COOKIE_NAME, "42"));
            Assert.IsType<Library>(Phone.Start(Device.Android, NetworkAccess.None, webCookies).Shown());
        }

        [Fact]
        public void RetryOpensTheLibraryOnceTheNetworkIsBack()
        {
            var app = Phone.Start(Device.iOS, NetworkAccess.None);
            var retry = app.RetryButton();
            Assert.Equal("Retry", retry.Text);

            ((IButtonController)retry).SendClicked();
            // Retrying while still offline leaves the error page shown.
            Assert.IsType<Error>(app.Shown());

            // Connectivity is a settable static, so the network comes back without restarting the
            // app.
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            ((IButtonController)retry).SendClicked();
            Assert.Equal(Phone.UrlLibrary, app.WebView().Address());
        }
    }
}
