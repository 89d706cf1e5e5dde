using System.ComponentModel;
using LibraryMobileApp.Contracts;
using LibraryMobileApp.WebControls;
using Xamarin.Forms;

namespace LibraryMobileApp.Views
{
    [DesignTimeVisible(false)]
    public partial class Library
    {
        public Library(ILibraryViewModel libraryViewModel)
        {
            InitializeComponent();

            BindingContext = libraryViewModel;
        }

        /// <summary>
        /// Returning true consumes the back press; false lets the page handle it as usual.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // It's going to say true, if it's possible to go back on the webView.
            var canGoBack = webView.CustomCanGoBack();

            if (canGoBack)
            {
                webView.GoBack();
            }

            // It's going to say true, if it's possible to go back on the webView.
            return canGoBack;
        }

        public void Redirect(string absoluteUri)
        {
            webView.Source = absoluteUri;
        }

        /// <summary>
        /// The cast assumes BindingContext is still the ILibraryViewModel set in the constructor.
        /// </summary>
        public bool UpdatePushNotificationCookie()
        {
            return ((ILibraryViewModel)BindingContext).NotificationManager.UpdateNotificationCookie(webView);
        }
    }
}
