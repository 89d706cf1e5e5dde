/*
 * Backs the error page's retry button. It checks connectivity through the configuration and, when
 * online, pushes the shared Library page without animation. The button caption comes from the
 * cached translations.
 */
using System.Windows.Input;
using LibraryMobileApp.Commands;
using LibraryMobileApp.Components.Configuration;
using LibraryMobileApp.Components.Translator;
using LibraryMobileApp.Contracts;
using LibraryMobileApp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LibraryMobileApp.ViewModels
{
    public class ErrorViewModel : IErrorViewModel
    {
        private ICommand _onButtonCommand;
        private readonly INavigation _navigator;
        private readonly IConfig _config;
        private readonly ITranslator _translator;
        private readonly Library _library;

        public ErrorViewModel(INavigation navigation, IConfig config, ITranslator translator, Library library)
        {
            _navigator = navigation;
            _config = config;
            _translator = translator;
            _library = library;
        }

        public string RetryTranslation => _translator.LoadTranslations().Retry;
        /// <summary>
        /// Created on first read and then reused, so every binding sees the same command.
        /// </summary>
        public ICommand OnButtonCommand => _onButtonCommand ?? (_onButtonCommand = new DelegateCommand(RetryButtonClick, null));

        public void RetryButtonClick()
        {
            // Any state other than full Internet access, including constrained or unknown, leaves
            // the user on the error page.
            if (!_config.NetworkAccess.Equals(NetworkAccess.Internet))
                return;

            _navigator.PushAsync(_library, false).ConfigureAwait(true);
        }
    }
}
