/*
 * Builds the root navigation page, registers it with the container, and hands it to an
 * AppViewModel along with the configuration, cookie storage, Library page and Error page. It then
 * connects the Firebase controller to the Library page and subscribes to its notification event.
 * The lifecycle overrides keep a foreground flag current, and OnResume also refreshes the
 * push-enabled flag. Notifications that arrive while the app is in the foreground are shown as an
 * alert. The user's answer is then stored with the notification, and the controller's dictionary
 * is passed back to the controller.
 */
using LibraryMobileApp.Notifications;
using Nancy.TinyIoc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LibraryMobileApp
{
    public partial class App : Application
    {

        IFireBaseController firebaseController;
        Views.Library libraryPage;

        bool isInForeground;

        public App()
        {
            InitializeComponent();

            var navigationPage = new NavigationPage();
            IoC.DependencyContainer.Register(navigationPage);

            this.libraryPage = TinyIoCContainer.Current.Resolve<Views.Library>();

            new ViewModels.AppViewModel(
                navigationPage,
                TinyIoCContainer.Current.Resolve<Components.Configuration.IConfig>(),
                TinyIoCContainer.Current.Resolve<Components.Storage.ICookieStorage>(),
                this.libraryPage,
                TinyIoCContainer.Current.Resolve<Views.Error>());

            MainPage = navigationPage;

            this.firebaseController = TinyIoCContainer.Current.Resolve<IFireBaseController>();
            // The push-enabled flag comes from the Library page's cookie update result, and
            // OnResume repeats this refresh.
            this.firebaseController.PushInformationEnabled = this.libraryPage.UpdatePushNotificationCookie();
            this.firebaseController.LibraryPage = this.libraryPage;
            this.firebaseController.OnNotificationReceived += this.NotificationReceived;

            // Starts true because OnSleep and OnResume only change it after launch.
            this.isInForeground = true;
        }

        protected override void OnStart()
        {
            this.firebaseController.Run();
        }

        protected override void OnResume()
        {

            this.firebaseController.PushInformationEnabled = this.libraryPage.UpdatePushNotificationCookie();
            this.isInForeground = true;
        }

        protected override void OnSleep()
        {
            this.isInForeground = false;
        }


        protected void NotificationReceived(Object sender, NewNotificationEventArgs newNotificationEventArgs)
        {
            // Notifications that arrive while the app is asleep are neither shown nor stored.
            if(this.isInForeground == true)
            {
                // DisplayAlert touches the UI, so it is run on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // The answer is true when the view-publication button is tapped and false when
                    // the dismiss button is tapped.
                    bool answer = await MainPage.DisplayAlert(
                        newNotificationEventArgs.Notification.Title,
                        newNotificationEventArgs.Notification.Body,
                        newNotificationEventArgs.Notification.ViewPublicationTranslation,
                        newNotificationEventArgs.Notification.DismissTranslation);

                    this.firebaseController.NotificationDtoDictionary.Add(answer, newNotificationEventArgs.Notification);

                    this.firebaseController
                        .RedirectAcceptedNotifications(this.firebaseController.NotificationDtoDictionary);
                });
            }

        }      
    }
}
