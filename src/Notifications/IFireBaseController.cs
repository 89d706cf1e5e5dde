/*
 * Contract for the push controller: the page and flag it needs, the notification event, Run to
 * start listening, and the redirect for an accepted notification.
 */
using System;
using System.Collections.Generic;
using LibraryMobileApp.Views;

namespace LibraryMobileApp.Notifications
{
    public interface IFireBaseController
    {
        Library LibraryPage { get; set; }
        bool PushInformationEnabled { get; set; }
        Dictionary<bool, NotificationDto> NotificationDtoDictionary { get; set; }
        event EventHandler<NewNotificationEventArgs> OnNotificationReceived;
        void Run();
        void RedirectAcceptedNotifications(Dictionary<bool, NotificationDto> notificationsDictionary);
    }
}
