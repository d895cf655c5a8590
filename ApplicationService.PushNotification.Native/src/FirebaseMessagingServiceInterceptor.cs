/*
 * An Android service receiving Firebase messaging events lets statically registered interceptors
 * claim a message before the plugin's default handling runs.
 */
using Android.App;
using Firebase.Messaging;
using System.Linq;
using Plugin.PushNotification;
using System.Collections.Generic;

namespace ApplicationService.PushNotification.Native.Service
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseMessagingServiceInterceptor : PNMessagingService
    {
        private static readonly IList<IMessageInterceptor> _interceptors = new List<IMessageInterceptor>();

        public static void AddInterceptor(IMessageInterceptor interceptor)
        {
            _interceptors.Add(interceptor);
        }

        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            // Interceptors are asked in the order they were added. Any stops at the first one
            // returning true, so later interceptors and the base handling are then skipped.
            if (_interceptors.Any(i => i.Handle(remoteMessage)))
                return;
            base.OnMessageReceived(remoteMessage);
        }
    }
}
