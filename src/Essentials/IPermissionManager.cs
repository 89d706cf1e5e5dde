/*
 * Contract for checking a permission and requesting it when needed.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LibraryMobileApp.Essentials
{
    public interface IPermissionManager
    {
        Task<PermissionStatus> RequestPermission<T>() where T : Permissions.BasePermission, new();
    }
}
