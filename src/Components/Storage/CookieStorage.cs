using System;
using System.Net;

namespace LibraryMobileApp.Components.Storage
{
    /// <summary>
    /// Looks for the login cookie in the phone's web cookie store.
    /// </summary>
    public class CookieStorage : ICookieStorage
    {
        private readonly CookieContainer _cookieContainer;

        public CookieStorage(CookieContainer cookieContainer)
        {
            _cookieContainer = cookieContainer;
        }

        public bool HasLoginCookie(string url)
        {
            return _cookieContainer.GetCookies(new Uri(url))[ICookieStorage.COOKIE_NAME] != null;
        }
    }
}
