// Stand-in for Plugin.FirebasePushNotification, which NuGet does not serve here: the events that the
// app subscribes to, and the push service's side (Firebase and the phone) that raises them.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotification Current { get; } = new FirebasePushNotification();
    }

    /// <summary>
    /// Keeps its subscribers for the whole process, as the plug-in does.
    /// </summary>
    public class FirebasePushNotification
    {
        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        /// <summary>
        /// Firebase hands the phone a new token.
        /// </summary>
        public void RefreshToken(string token)
        {
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>
        /// A push arrives while the app runs.
        /// </summary>
        public void ReceiveNotification(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }

        /// <summary>
        /// The user taps a push in the phone's notification list.
        /// </summary>
        public void OpenNotification(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : FirebasePushNotificationDataEventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) : base(data)
        {
        }
    }
}
