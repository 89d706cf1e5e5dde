/*
 * Intercepts navigation in a WebView subclass. Before each navigation it copies the stored push
 * token into the page's localStorage. It then sends URLs that carry certain markers to the system
 * launcher, the bound Downloader, the phone dialer or the email composer, and cancels the in-page
 * load. After each navigation it writes DeviceInfo into sessionStorage, has NotificationManager
 * update its cookie, and rewrites the push token and platform into localStorage. All three values
 * come in through one-way bindable properties, which the handlers read when they run.
 */
using System;
using Xamarin.Forms;
using LibraryMobileApp.Contracts;
using System.Web;
using Xamarin.Essentials;
using System.Collections.Generic;
using LibraryMobileApp.Notifications.Constants;

namespace LibraryMobileApp.WebControls
{
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {
            // Both handlers are attached in the constructor, so every instance gets this behaviour
            // without any setup in XAML.
            this.Navigated += WebView_Navigated;
            this.Navigating += WebView_Navigating;
            // The platform's renderer keeps CanGoBack current.
            this.CustomCanGoBack = () => this.CanGoBack;
        }

        /// <summary>
        /// Defaults to null; whatever is bound here is written to sessionStorage after every
        /// completed navigation.
        /// </summary>
        public static readonly BindableProperty DeviceInfoProperty = BindableProperty.Create(
            propertyName: nameof(DeviceInfo),
            returnType: typeof(string),
            declaringType: typeof(CustomWebView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public string DeviceInfo
        {
            get { return (string)GetValue(DeviceInfoProperty); }
            set { SetValue(DeviceInfoProperty, value); }
        }

        /// <summary>
        /// Receives the cleaned URL and the derived file name from the download branch of
        /// WebView_Navigating.
        /// </summary>
        public static readonly BindableProperty DownloaderProperty = BindableProperty.Create(
            propertyName: nameof(Downloader),
            returnType: typeof(IDownloader),
            declaringType: typeof(CustomWebView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public IDownloader Downloader
        {
            get { return (IDownloader)GetValue(DownloaderProperty); }
            set { SetValue(DownloaderProperty, value); }
        }

        /// <summary>
        /// Called with this view after every completed navigation, so a binding must supply it
        /// before the first page loads.
        /// </summary>
        public static readonly BindableProperty NotificationManagerProperty = BindableProperty.Create(
            propertyName: nameof(NotificationManager),
            returnType: typeof(INotificationSettingsService),
            declaringType: typeof(CustomWebView),
            defaultValue: default,
            defaultBindingMode: BindingMode.OneWay);
        public INotificationSettingsService NotificationManager
        {
            get { return (INotificationSettingsService)GetValue(NotificationManagerProperty); }
            set { SetValue(NotificationManagerProperty, value); }
        }

        /// <summary>
        /// A replaceable delegate for the back-navigation check; the constructor defaults it to the
        /// control's CanGoBack.
        /// </summary>
        public Func<bool> CustomCanGoBack { get; set; }

        /// <summary>
        /// The handler is async void because it is an event handler. Cancel has to be set before
        /// the first await, because the event source reads it once the handler yields.
        /// </summary>
        public async void WebView_Navigating(object sender, WebNavigatingEventArgs navigatingEventArgs)
        {
            var webView = sender as WebView;

            // Writing push token into webview local storage if possible
            var pushTokenStored = Application.Current.Properties.ContainsKey(LocalStorageKeys.PushToken);
            // Only the token is written here; the platform key is written only in
            // WebView_Navigated.
            if (pushTokenStored)
            {
                webView.Eval($"localStorage.setItem('{LocalStorageKeys.PushToken}','{Application.Current.Properties[LocalStorageKeys.PushToken]}')");
            }

            // Check if contains _file to download
            var downloadFile = navigatingEventArgs.Url.Contains("_file");
            var downloadFolder = navigatingEventArgs.Url.Contains("_dossier");
            // The branches below are tested in order: "_blank", then the download markers, then
            // "tel:", then "mailto:". Only the last three checks lower-case the URL first.
            var openExternally = navigatingEventArgs.Url.ToLower().Contains("_blank");
            var openPhone = navigatingEventArgs.Url.ToLower().Contains("tel:");
            var openMail = navigatingEventArgs.Url.ToLower().Contains("mailto:");

            // Open it like external window
            if (openExternally)
            {
                // Replace strips every "_blank" in the URL, not just the first. The launch is not
                // awaited.
                Launcher.OpenAsync(new Uri(navigatingEventArgs.Url.Replace("_blank", "")));
                navigatingEventArgs.Cancel = true;
            }
            else if (downloadFile || downloadFolder)
            {
                // Remove labels
                var downloadUrl = downloadFile
                                    ? navigatingEventArgs.Url.Replace("_file", "")
                                    : navigatingEventArgs.Url.Replace("_dossier", "");

                //Create Full Uri
                var uri = new Uri(downloadUrl);

                var fileName = System.IO.Path.GetFileName(HttpUtility.ParseQueryString(uri.Query).Get("guid"));

                var isPdf = fileName.Contains(".pdf");
                var isDoc = fileName.Contains(".doc");

                // An extension is added only when it is missing: the "_file" marker forces ".pdf"
                // and the other marker forces ".doc". Contains matches anywhere, so "a.pdf.txt"
                // already counts as a PDF.
                if (downloadFile && isPdf == false)
                {
                    fileName += ".pdf";
                }
                else if (downloadFolder && isDoc == false)
                {
                    fileName += ".doc";
                }

                // Gets the URL with its marker removed, not the URL that was originally requested.
                Downloader.DownloadFile(downloadUrl, fileName);

                //CANCEL NAV
                navigatingEventArgs.Cancel = true;
            }
            else if (openPhone)
            {
                navigatingEventArgs.Cancel = true;
                PhoneDialer.Open(navigatingEventArgs.Url.Replace("tel:", ""));
            }
            else if (openMail)
            {
                navigatingEventArgs.Cancel = true;
                await Email.ComposeAsync(new EmailMessage()
                {
                    To = new List<string>() { navigatingEventArgs.Url.Replace("mailto:", "") }
                });
            }
        }

        /// <summary>
        /// Runs after the page has loaded, so these storage writes land in the new document.
        /// </summary>
        public void WebView_Navigated(object sender, WebNavigatedEventArgs args)
        {
            var webView = sender as WebView;

            // DeviceInfo is Android or iOS
            webView.Eval("sessionStorage.setItem('" + LocalStorageKeys.XamarinDevice + "','" + DeviceInfo + "')");

            NotificationManager.UpdateNotificationCookie(webView);

            // Both the token and the platform keys must be present here, whereas
            // WebView_Navigating checks only for the token.
            var pushTokenStored = Application.Current.Properties.ContainsKey(LocalStorageKeys.PushToken)
                && Application.Current.Properties.ContainsKey(LocalStorageKeys.PushPlatform);
            if (pushTokenStored)
            {
                webView.Eval($"localStorage.setItem('{LocalStorageKeys.PushToken}','{Application.Current.Properties[LocalStorageKeys.PushToken]}')");
                webView.Eval($"localStorage.setItem('{LocalStorageKeys.PushPlatform}','{Application.Current.Properties[LocalStorageKeys.PushPlatform]}')");
            }
        }
    }
}
