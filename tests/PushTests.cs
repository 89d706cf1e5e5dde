/*
 * Drives push notifications through the app and checks what it does with them: the stored token,
 * the alerts it shows, the address it opens, and how the push cookie and sleep or resume gate the
 * alerts. The constructor captures alerts sent through MessagingCenter and answers each with
 * _answer; every test starts an app into _app, and Dispose switches that app's pushes off again.
 * Pushes go through the shared CrossFirebasePushNotification.Current, so handlers from earlier
 * tests still run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LibraryMobileApp.Components.Translator;
using LibraryMobileApp.Notifications;
using Nancy.TinyIoc;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace LibraryMobileApp.Tests
{
    /// <summary>
    /// Answers the alerts of the app under test as a platform does; the push stand-in keeps the
    /// controllers of apps started earlier, so only this app's page counts.
    /// </summary>
    public class PushTests : IDisposable
    {
        private const string AlertSignal = "Xamarin.SendAlert";
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private App _app;
        /// <summary>
        /// False until a test sets it, so alerts are dismissed by default.
        /// </summary>
        private bool _answer;

        public PushTests()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, AlertSignal, (page, alert) =>
            {
                // Alerts raised by apps from earlier tests are dropped here, so _alerts counts
                // only this app's.
                if (page != _app.MainPage)
                    return;
                _alerts.Add(alert);
                alert.SetResult(_answer);
            });
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, AlertSignal);
            // This app's controller stays subscribed: switch its pushes off for the tests after.
            SetPushCookie("false");
            // Resume makes the app read the cookie again; as the sleep and resume test shows, a
            // cookie changed without a resume does not take effect.
            _app.SendResume();
        }

        [Fact]
        public void TokenRefreshStoresTheTokenForFcm()
        {
            _app = Phone.Start(Device.Android, NetworkAccess.Internet);

            CrossFirebasePushNotification.Current.RefreshToken("token-2");

            Assert.Equal("token-2", _app.Properties["pushToken"]);
            Assert.Equal("Fcm", _app.Properties["pushPlatform"]);
        }

        [Fact]
        public void AcceptedPushOpensThePublicationAndDismissedStays()
        {
            StartWithPushOn(Device.Android);

            _answer = true;
            Receive(AndroidPush("books/1"));
            // Accepting opens the push's url under the library address: "books/1" becomes
            // Phone.UrlLibrary + "/books/1".
            var alert = Assert.Single(_alerts);
            Assert.Equal(("New book", "Just in", "View publication", "Dismiss"),
                (alert.Title, alert.Message, alert.Accept, alert.Cancel));
            Assert.Equal(Phone.UrlLibrary + "/books/1", _app.WebView().Address());

            _answer = false;
            Receive(AndroidPush("books/2"));
            Assert.Equal(2, _alerts.Count);
            // Dismissing leaves the page where the accepted push took it.
            Assert.Equal(Phone.UrlLibrary + "/books/1", _app.WebView().Address());

            var controller = TinyIoCContainer.Current.Resolve<IFireBaseController>();
            var translator = TinyIoCContainer.Current.Resolve<ITranslator>();
            // Only the entry under true is opened: books/3 is shown, and books/2 under false is
            // not.
            controller.RedirectAcceptedNotifications(new Dictionary<bool, NotificationDto>
            {
                [false] = new NotificationDto(translator) { Url = "books/2" },
                [true] = new NotificationDto(translator) { Url = "books/3" }
            });
            Assert.Equal(Phone.UrlLibrary + "/books/3", _app.WebView().Address());
        }

        [Fact]
        public void NoAlertWhileAsleepOrWithoutThePushCookieUntilResumeReadsIt()
        {
            _app = Phone.Start(Device.Android, NetworkAccess.Internet);
            Receive(AndroidPush("books/1"));

            // Started without the push cookie, the first push raised no alert; asleep, none comes
            // even with the cookie set.
            _app.SendSleep();
            SetPushCookie("true");
            Receive(AndroidPush("books/1"));
            Assert.Empty(_alerts);

            // Resume reads the cookie, so the next push alerts; after sleeping again, pushes are
            // silent.
            _app.SendResume();
            Receive(AndroidPush("books/1"));
            Assert.Single(_alerts);

            _app.SendSleep();
            Receive(AndroidPush("books/1"));
            Assert.Single(_alerts);
        }

        [Fact]
        public void IosPushesNestTitleAndBodyAndPartialPayloadsThrow()
        {
            StartWithPushOn(Device.iOS);

            Receive(new Dictionary<string, object>
            {
                ["aps.alert.title"] = "New book", ["aps.alert.body"] = "Just in", ["url"] = "books/1"
            });
            Assert.Equal("New book", Assert.Single(_alerts).Title);

            // On iOS the title and body come from the flattened aps.alert keys, so an
            // Android-shaped payload throws ArgumentException out of Receive.
            Assert.Throws<ArgumentException>(() => Receive(AndroidPush("books/1")));
        }

        [Fact]
        public void OpenedPushOpensThePublicationAndNeedsAUrl()
        {
            _app = Phone.Start(Device.Android, NetworkAccess.Internet);

            // Opening a push from the phone's list navigates to its url; a payload with no url
            // throws ArgumentException.
            CrossFirebasePushNotification.Current.OpenNotification(new Dictionary<string, object> { ["url"] = "books/3" });
            Assert.Equal(Phone.UrlLibrary + "/books/3", _app.WebView().Address());

            Assert.Throws<ArgumentException>(() =>
                CrossFirebasePushNotification.Current.OpenNotification(new Dictionary<string, object>()));
        }

        [Fact]
        public void AcceptedPushAfterRetryShowsOnTheLibraryPageOnScreen()
        {
            _app = Phone.Start(Device.Android, NetworkAccess.None);
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            ((IButtonController)_app.RetryButton()).SendClicked();
            SetPushCookie("true");
            _app.SendResume();

            _answer = true;
            Receive(AndroidPush("books/1"));

            Assert.Equal(Phone.UrlLibrary + "/books/1", _app.WebView().Address());
        }

        private void StartWithPushOn(string platform)
        {
            _app = Phone.Start(platform, NetworkAccess.Internet);
            SetPushCookie("true");
            _app.SendResume();
        }

        /// <summary>
        /// The library's site sets its push cookie in the web view.
        /// </summary>
        private void SetPushCookie(string value)
        {
            // WebView() casts the shown page to Library, so this needs the library page on screen.
            // The app reads the value with bool.TryParse, so "true" switches pushes on and "false"
            // off.
            _app.WebView().Cookies.Add(new Uri(Phone.UrlLibrary), new Cookie("pushnotifications", value));
        }

        private static void Receive(Dictionary<string, object> data)
        {
            CrossFirebasePushNotification.Current.ReceiveNotification(data);
        }

        private static Dictionary<string, object> AndroidPush(string url)
        {
            return new Dictionary<string, object> { ["title"] = "New book", ["body"] = "Just in", ["url"] = url };
        }
    }
}
