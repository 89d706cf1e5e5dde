/*
 * Keys under which push settings and the push token are kept in application properties.
 */
namespace LibraryMobileApp.Notifications.Constants
{
    public static class LocalStorageKeys
    {
        public const string PushEnabled = "pushnotifications";
        public const string XamarinDevice = "xamarindevice";
        public const string PushToken = "pushToken";
        public const string PushPlatform = "pushPlatform";
    }
}
