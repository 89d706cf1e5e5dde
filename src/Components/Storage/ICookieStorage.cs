/*
 * Contract for checking whether a login cookie exists for a url.
 */
namespace LibraryMobileApp.Components.Storage
{
    public interface ICookieStorage
    {
        public const string COOKIE_NAME = "deviceBrowserId";
        bool HasLoginCookie(string url);
    }
}
