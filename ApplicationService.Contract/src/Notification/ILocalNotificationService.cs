/*
 * Contract for local notifications: it checks whether they are enabled, shows one now, repeats one
 * at an interval, schedules one for a date, cancels by integer id, and observes the notifications
 * that were opened.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Notification
{
    public interface ILocalNotificationService
    {
        IObservable<LocalNotification> OpenedNotifications { get; }

        Task<bool> AreNotificationsEnabledAsync();

        Task ShowAsync(LocalNotification notification);

        Task ShowAtIntervalAsync(LocalNotification notification, TimeSpan interval);

        Task ScheduleAsync(LocalNotification notification, DateTime dateTime);

        Task CancelAsync(int notificationId);
    }
}
