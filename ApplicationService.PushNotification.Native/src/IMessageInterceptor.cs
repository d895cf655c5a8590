/*
 * Returning true from Handle marks a message as consumed.
 */
using Firebase.Messaging;

namespace ApplicationService.PushNotification.Native.Service
{
    public interface IMessageInterceptor
    {
        bool Handle(RemoteMessage remoteMessage);
    }
}
