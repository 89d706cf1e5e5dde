/*
 * Ensures a Xamarin.Essentials permission: it checks the current status first and prompts only
 * when the permission is not already granted.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LibraryMobileApp.Essentials
{
    public class PermissionManager : IPermissionManager
    {
        public async Task<PermissionStatus> RequestPermission<T>() where T : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<T>();

            // Denied, restricted or unknown all lead to a prompt; the method then returns the
            // prompt's result.
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<T>();
            return status;
        }
    }
}
