/*
 * Checks how the library page's web view handles links, loaded pages and the back button. xUnit
 * builds a new instance for each test, so the constructor starts a fresh app and redirects Console
 * output into _phoneOutput, where the phone's printed actions, such as opening a link or dialling,
 * can be asserted. Navigate and Navigated raise the web view's events directly, and Serve provides
 * a local HTTP server for the downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LibraryMobileApp.WebControls;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace LibraryMobileApp.Tests
{
    public class WebViewTests
    {
        private readonly StringWriter _phoneOutput = new StringWriter();
        private readonly App _app;
        private readonly CustomWebView _webView;

        public WebViewTests()
        {
            Console.SetOut(_phoneOutput);
            _app = Phone.Start(Device.Android, NetworkAccess.Internet);
            _webView = _app.WebView();
        }

        [Fact]
        public void BlankLinkOpensOutsideTheApp()
        {
            // A link ending in _blank is cancelled in the view and opened by the phone without
            // that suffix.
            Assert.True(Navigate("https://www.example.com/catalogue_blank"));
            Assert.Contains("Phone opens https://www.example.com/catalogue", _phoneOutput.ToString());
        }

        [Fact]
        public async Task FileAndDossierLinksDownloadIntoTheAppDataFolder()
        {
            using var server = Serve();
            var report = Path.Combine(FileSystem.AppDataDirectory, "report.pdf");
            var notes = Path.Combine(FileSystem.AppDataDirectory, "notes.doc");
            // Deleting first makes Until wait for files written in this run, not left from an
            // earlier one.
            File.Delete(report);
            File.Delete(notes);

            // Both links are cancelled and fetched from /download on the same server: guid=report
            // is saved as report.pdf, while guid=notes.doc keeps its name.
            Assert.True(Navigate(server.Prefixes.Single() + "download_file?guid=report"));
            Assert.True(Navigate(server.Prefixes.Single() + "download_dossier?guid=notes.doc"));

            // The downloads finish after Navigate returns, so the files are polled for.
            await Until(() => File.Exists(report) && File.Exists(notes));
            Assert.Equal("/download?guid=report", File.ReadAllText(report));
            Assert.Equal("/download?guid=notes.doc", File.ReadAllText(notes));
        }

        [Fact]
        public async Task FileTheServerLacksIsNotDownloaded()
        {
            using var server = Serve();

            // The server answers 404, which GetByteArrayAsync turns into HttpRequestException, so
            // DownloadFile reports false.
            Assert.False(await _webView.Downloader.DownloadFile(server.Prefixes.Single() + "missing", "missing.pdf"));
        }

        [Fact]
        public void CallAndMailLinksGoToThePhoneAndPageLinksStay()
        {
            Assert.True(Navigate("tel:+15550100"));
            Assert.True(Navigate("mailto:desk@library.example.org"));
            // A page link is not cancelled, so the web view loads it.
            Assert.False(Navigate(Phone.UrlLibrary + "/catalogue"));

            Assert.Contains("Phone dials +15550100", _phoneOutput.ToString());
            Assert.Contains("Phone writes a mail to desk@library.example.org", _phoneOutput.ToString());
        }

        [Fact]
        public void LoadedPageGetsThePlatformAndThePushToken()
        {
            var scripts = new List<string>();
            ((IWebViewController)_webView).EvalRequested += (sender, eval) => scripts.Add(eval.Script);

            // Another value kept before any token came.
            _app.Properties["pushnotifications"] = true;
            // With only that other property kept, the loaded page gets just the platform in
            // session storage.
            Navigate(Phone.UrlLibrary + "/account");
            Navigated();
            Assert.Equal(new[] { "sessionStorage.setItem('xamarindevice','Android')" }, scripts);

            scripts.Clear();
            CrossFirebasePushNotification.Current.RefreshToken("token-1");
            Navigate(Phone.UrlLibrary + "/account");
            Navigated();
            // Once a token has arrived, the scripts write the token twice and also write the push
            // platform Fcm.
            Assert.Equal(new[]
            {
                "localStorage.setItem('pushToken','token-1')",
                "sessionStorage.setItem('xamarindevice','Android')",
                "localStorage.setItem('pushToken','token-1')",
                "localStorage.setItem('pushPlatform','Fcm')"
            }, scripts);
        }

        [Fact]
        public void BackButtonGoesBackOnlyWithHistory()
        {
            var page = _app.Shown();
            var goBackRequests = 0;
            _webView.GoBackRequested += (sender, args) => goBackRequests++;

            // Without history the back press is not handled and the page stays.
            Assert.False(_app.MainPage.SendBackButtonPressed());
            Assert.Same(page, _app.Shown());

            ((IWebViewController)_webView).CanGoBack = true;
            // With CanGoBack set, the press is handled and asks the web view to go back once.
            Assert.True(_app.MainPage.SendBackButtonPressed());
            Assert.Equal(1, goBackRequests);
        }

        /// <summary>
        /// Reports whether the web view cancelled the navigation.
        /// </summary>
        private bool Navigate(string url)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)_webView).SendNavigating(navigating);
            // The web view sets Cancel when the app handles the link itself.
            return navigating.Cancel;
        }

        private void Navigated()
        {
            ((IWebViewController)_webView).SendNavigated(new WebNavigatedEventArgs(
                WebNavigationEvent.NewPage, _webView.Source, _webView.Address(), WebNavigationResult.Success));
        }

        private static async Task Until(Func<bool> condition)
        {
            // Polls every 50 ms for about 5 s at most and returns either way, so a timeout shows
            // up in the caller's asserts.
            for (var wait = 0; wait < 100 && !condition(); wait++)
                await Task.Delay(50);
        }

        /// <summary>
        /// A file server on a free loopback port: each file holds its own path and query, and
        /// "/missing" answers 404.
        /// </summary>
        private static HttpListener Serve()
        {
            // Port 0 lets the system pick a free loopback port, which the listener then takes.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            Task.Run(async () =>
            {
                // Ends when the server is disposed, as GetContextAsync then throws.
                while (true)
                {
                    var context = await server.GetContextAsync();
                    if (context.Request.Url.AbsolutePath == "/missing")
                        context.Response.StatusCode = 404;
                    else
                        await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(context.Request.Url.PathAndQuery));
                    // Close sends the response, with an empty body for the 404.
                    context.Response.Close();
                }
            });
            return server;
        }
    }
}
