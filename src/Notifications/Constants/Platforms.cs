/*
 * Platform names matched against Device.RuntimePlatform, plus the push provider tag.
 */
namespace LibraryMobileApp.Notifications.Constants
{
    public static class Platforms
    {
        public const string Fcm = "Fcm";
        public const string Android = "Android";
        public const string iOS = "iOS";
    }
}
