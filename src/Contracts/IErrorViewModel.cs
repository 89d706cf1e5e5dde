/*
 * Contract for the error page's button command.
 */
using System.Windows.Input;

namespace LibraryMobileApp.Contracts
{
    public interface IErrorViewModel
    {
        ICommand OnButtonCommand { get; }
    }
}
