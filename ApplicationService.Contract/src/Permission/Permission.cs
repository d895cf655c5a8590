/*
 * Device permissions, each with an explicit value, so inserting or reordering members leaves
 * existing numbers unchanged; Unknown is zero.
 */
namespace ApplicationService.Contract.Permission
{
    public enum Permission
    {
        Unknown = 0,
        Calendar = 1,
        Camera = 2,
        Contacts = 3,
        Location = 4,
        Microphone = 5,
        Phone = 6,
        Photos = 7,
        Reminders = 8,
        Sensors = 9,
        Sms = 10,
        Storage = 11,
        Speech = 12,
        /// <summary>
        /// LocationAlways and LocationWhenInUse are separate values from Location.
        /// </summary>
        LocationAlways = 13,
        LocationWhenInUse = 14,
        MediaLibrary = 15,
        PushNotifications = 16
    }
}
