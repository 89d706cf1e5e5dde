/*
 * Event payload carrying one received notification.
 */
using System;

namespace LibraryMobileApp.Notifications
{
    public class NewNotificationEventArgs : EventArgs
    {
        public NotificationDto Notification { get; set; }
    }
}
