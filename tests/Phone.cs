using System.Linq;
using System.Net;
using LibraryMobileApp.Views;
using LibraryMobileApp.WebControls;
using Nancy.TinyIoc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

// The phone's state is static, so the test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LibraryMobileApp.Tests
{
    /// <summary>
    /// Starts the app as the example does, on the phone stand-in, and reads what it shows.
    /// </summary>
    internal static class Phone
    {
        public const string UrlLibrary = "https://library.example.org";

        public static App Start(string platform, NetworkAccess network, CookieContainer webCookies = null)
        {
            Connectivity.NetworkAccess = network;
            Stubs.Platform.Init(platform);
            TinyIoCContainer.Current.Register(webCookies ?? new CookieContainer());
            var app = new App();
            Stubs.Platform.LoadApplication(app);
            return app;
        }

        public static Page Shown(this App app) => ((NavigationPage)app.MainPage).CurrentPage;

        public static Button RetryButton(this App app) => app.Shown().Descendants().OfType<Button>().Single();

        public static CustomWebView WebView(this App app) => ((Library)app.Shown()).FindByName<CustomWebView>("webView");

        public static string Address(this WebView webView) => ((UrlWebViewSource)webView.Source).Url;
    }
}
