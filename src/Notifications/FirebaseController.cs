/*
 * Bridges Firebase push events to the library web page. Run attaches handlers to the plugin. Token
 * refreshes are stored in application properties, and opened notifications navigate the shared
 * Library page to their url. Received notifications, when PushInformationEnabled is set, become
 * NotificationDto objects raised through OnNotificationReceived. A listener can record the user's
 * choice in a bool-keyed dictionary and pass it to RedirectAcceptedNotifications. LibraryPage must
 * be set before any redirect.
 */
using System;
using System.Collections.Generic;
using LibraryMobileApp.Components.Translator;
using LibraryMobileApp.Contracts;
using LibraryMobileApp.Notifications.Constants;
using LibraryMobileApp.Views;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

namespace LibraryMobileApp.Notifications
{
    internal class FirebaseController : IFireBaseController
    {
        private const string TitleKey = "title";
        private const string BodyKey = "body";
        private const string UrlKey = "url";
        /// <summary>
        /// iOS nests title and body under the alert payload, read here as "aps.alert.title" and
        /// "aps.alert.body"; the url key is the same on both platforms.
        /// </summary>
        private const string IosKeyPrefix = "aps.alert.";
        private readonly ILibraryViewModel _libraryViewModel;
        private readonly ITranslator _translator;

        public event EventHandler<NewNotificationEventArgs> OnNotificationReceived;
        public Library LibraryPage { get; set; }
        public bool PushInformationEnabled { get; set; }
        /// <summary>
        /// Keyed by acceptance, so it holds at most one accepted and one not-accepted notification.
        /// </summary>
        public Dictionary<bool, NotificationDto> NotificationDtoDictionary { get; set; }

        public FirebaseController(ILibraryViewModel libraryViewModel, ITranslator translator)
        {
            NotificationDtoDictionary = new Dictionary<bool, NotificationDto>();
            _translator = translator;
            _libraryViewModel = libraryViewModel;
        }

        /// <summary>
        /// Call once, because each call attaches the three handlers again and every event would
        /// then be handled twice.
        /// </summary>
        public void Run()
        {
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnNotificationReceived += Current_OnNotificationReceived;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
        }

        /// <summary>
        /// Redirects to the URL of the entry marked true, if there is one.
        /// </summary>
        public void RedirectAcceptedNotifications(Dictionary<bool, NotificationDto> notificationsDictionary)
        {
            // Only the true entry navigates; a false entry is dropped without redirecting.
            if (notificationsDictionary.TryGetValue(true, out var accepted))
                RedirectLibraryTo(accepted.Url);

            // After showing the pop up we need to clear the cached notifications
            notificationsDictionary.Clear();
        }

        private void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs responseEventArgs)
        {
            // An opened notification must carry a url; without one, this handler throws instead of
            // navigating.
            if (!responseEventArgs.Data.ContainsKey(UrlKey))
                throw new ArgumentException("The 'url' argument is missing in the arguments received from the Firebase response event.");

            RedirectLibraryTo(responseEventArgs.Data[UrlKey].ToString());
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs tokenEventArgs)
        {
            // Overwrites any earlier token and tags it as coming from Fcm.
            Application.Current.Properties[LocalStorageKeys.PushToken] = tokenEventArgs.Token;
            Application.Current.Properties[LocalStorageKeys.PushPlatform] = Platforms.Fcm;
        }

        private void Current_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs dataEventArgs)
        {
            if (PushInformationEnabled)
            {
                var data = dataEventArgs.Data;

                string titleKey;
                string bodyKey;

                // Picks the payload keys by platform; any platform other than Android or iOS drops
                // the notification silently.
                switch (_libraryViewModel.DeviceInfo)
                {
                    case Platforms.Android:
                        titleKey = TitleKey;
                        bodyKey = BodyKey;
                        break;
                    case Platforms.iOS:
                        titleKey = $"{IosKeyPrefix}{TitleKey}";
                        bodyKey = $"{IosKeyPrefix}{BodyKey}";
                        break;
                    default:
                        return;
                }

                // All three keys are required, and a payload missing any of them throws before the
                // event is raised.
                if (!data.ContainsKey(titleKey) || !data.ContainsKey(bodyKey) || !data.ContainsKey(UrlKey))
                    throw new ArgumentException("The 'title', 'body', or 'url' argument is missing in the arguments received from the Firebase response event.");

                var title = data[titleKey].ToString();
                var body = data[bodyKey].ToString();
                var url = data[UrlKey].ToString();

                // Invoking an event with no handlers throws, so a subscriber must be attached
                // before notifications arrive.
                OnNotificationReceived.Invoke(this, new NewNotificationEventArgs
                {
                    Notification = new NotificationDto(_translator)
                    {
                        Title = title,
                        Body = body,
                        Url = url
                    }
                });
            }
        }

        /// <summary>
        /// Joins the url to the library's base source with a slash: base "X" and "books/12" give
        /// "X/books/12". A url that already starts with a slash yields a double slash.
        /// </summary>
        private void RedirectLibraryTo(string relativeUrl)
        {
            LibraryPage.Redirect(_libraryViewModel.WebViewSource + "/" + relativeUrl);
        }
    }
}
