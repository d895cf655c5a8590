/*
 * Pairs a push message with its NotificationState.
 */
namespace ApplicationService.PushNotification.Contract.Service
{
    public struct Notification<T> where T : IPushNotification
    {
        /// <summary>
        /// Private setters make this the only way to fill both values; the result type follows V,
        /// not the enclosing T.
        /// </summary>
        public static Notification<V> From<V>(NotificationState state, V pushNotification) where V : IPushNotification
            => new Notification<V>() { State = state, PushNotification = pushNotification };

        public NotificationState State { get; private set; }

        public T PushNotification { get; private set; }
    }
}
