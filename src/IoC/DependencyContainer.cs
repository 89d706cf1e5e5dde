/*
 * Wires the app's services into TinyIoC's shared container, and must run before anything resolves
 * them. The given page's navigation is registered as an instance, so every INavigation resolved is
 * that page's stack. Configuration, language factory and translator are singletons, so their
 * cached configuration and translations are shared by every consumer. The Firebase controller is
 * likewise one shared listener.
 */
using LibraryMobileApp.Components.Configuration;
using LibraryMobileApp.Components.Storage;
using LibraryMobileApp.Components.Translator;
using LibraryMobileApp.Contracts;
using LibraryMobileApp.Essentials;
using LibraryMobileApp.Notifications;
using LibraryMobileApp.ViewModels;
using LibraryMobileApp.Views;
using Nancy.TinyIoc;
using Xamarin.Forms;

namespace LibraryMobileApp.IoC
{
    public static class DependencyContainer
    {
        public static void Register(NavigationPage page)
        {
            TinyIoCContainer.Current.Register<INavigation>(page.Navigation);
            // FirebaseController needs ILibraryViewModel and ITranslator, which are registered
            // below; TinyIoC looks them up when the controller is resolved, not here.
            TinyIoCContainer.Current
                .Register<IFireBaseController, FirebaseController>().AsSingleton();
            TinyIoCContainer.Current
                .Register<IConfig, ConfigDevice>().AsSingleton();
            TinyIoCContainer.Current.Register<ILanguageFactory, LanguageFactory>().AsSingleton();
            TinyIoCContainer.Current
                .Register<ITranslator, TranslatorByResourceFile>().AsSingleton();
            // One library page serves the app, the error page's retry and the push redirects.
            TinyIoCContainer.Current.Register<Library>().AsSingleton();
            TinyIoCContainer.Current.Register<ILibraryViewModel, LibraryViewModel>();
            TinyIoCContainer.Current.Register<Error>();
            TinyIoCContainer.Current.Register<IErrorViewModel, ErrorViewModel>();
            // Both ConfigDevice and TranslatorByResourceFile open their JSON assets through this
            // reader.
            TinyIoCContainer.Current.Register<IConfigFileReader, ConfigFileReader>();
            TinyIoCContainer.Current.Register<IPermissionManager, PermissionManager>();
            TinyIoCContainer.Current.Register<ICookieStorage, CookieStorage>();
            TinyIoCContainer.Current.Register<IDownloader, Downloader>();
            TinyIoCContainer.Current.Register<INotificationSettingsService, NotificationSettingsService>();
        }
    }
}
