/*
 * Error page that uses the injected error view model as its binding context.
 */
using LibraryMobileApp.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LibraryMobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Error : ContentPage
    {
        public Error(IErrorViewModel errorViewModel)
        {
            // Set before InitializeComponent so XAML bindings resolve against it when the page
            // loads.
            this.BindingContext = errorViewModel;
            InitializeComponent();
        }
    }
}
