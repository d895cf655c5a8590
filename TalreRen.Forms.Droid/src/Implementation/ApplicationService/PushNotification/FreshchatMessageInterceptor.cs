/*
 * Claims incoming Firebase messages that the Freshchat messenger service recognizes. It returns
 * true for them so the caller can stop handling them, and false for all other messages without
 * touching them.
 */
using Android.Content;
using ApplicationService.Support.Freshchat;
using Common.Contract.Logger;
using Common.Extension;
using Firebase.Messaging;
using ApplicationService.PushNotification.Native.Service;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification
{
    public class FreshchatMessageInterceptor : IMessageInterceptor
    {
        private readonly AndroidFreshchatMessengerSupportService _freshchatMessengerSupportService;

        public FreshchatMessageInterceptor(AndroidFreshchatMessengerSupportService freshchatMessengerSupportService)
        {
            freshchatMessengerSupportService.AssertNotNull(nameof(freshchatMessengerSupportService));
            _freshchatMessengerSupportService = freshchatMessengerSupportService;
        }

        public bool Handle(RemoteMessage remoteMessage)
        {
            if (_freshchatMessengerSupportService.IsFreshchatNotification(remoteMessage))
            {
                try
                {
                    // The finally block runs HandleFcmMessage after the true result is fixed; if
                    // that call throws, the exception replaces the return value and reaches the
                    // caller.
                    return true;
                }
                finally
                {
                    _freshchatMessengerSupportService.HandleFcmMessage(remoteMessage);
                }
            }
            return false;
        }
    }
}
