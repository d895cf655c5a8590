/*
 * Exercises the Android push-notification adapter, the support-chat services and the tooltip
 * builder through their platform bindings. Results are checked either through the services' own
 * observables and flags, or through the log of recorded JNI invocations. The private classes are
 * small contract implementations the services need: a notification read from its payload
 * dictionary, a support user, and an interceptor that claims chat messages. Every message goes
 * through a new FirebaseMessagingServiceInterceptor, so the service must be built and subscribed
 * before a message is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using ApplicationService.PushNotification.Native.Service;
using ApplicationService.Support.Contract;
using ApplicationService.Support.Freshchat;
using Com.Telmelor.Balloon;
using Firebase.Messaging;
using Java.Interop;
using Program.Tests.Business;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The Android head's push notifications, support chat and tooltips over their bindings.
    /// </summary>
    public class AndroidBindingsTests
    {
        /// <summary>
        /// Title and Body are looked up by key on each read and cast with as, so a missing key or a
        /// non-string value gives null instead of throwing.
        /// </summary>
        private class PushNotification : IPushNotification
        {
            public string Title => Payload["title"] as string;
            public string Body => Payload["body"] as string;
            public IDictionary<string, object> Payload { get; set; }
        }

        /// <summary>
        /// MetaData is get-only and created with the instance, so callers add entries to it and
        /// cannot replace the dictionary.
        /// </summary>
        private class SupportUser : ISupportUser
        {
            public string Id { get; set; }
            public string Email { get; set; }
            public string Name { get; set; }
            public IDictionary<string, string> MetaData { get; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Claims any remote message whose data holds a "chat" key, whatever its value. Only
        /// messages this returns false for are expected to reach the push-notification service.
        /// </summary>
        private class ChatMessageInterceptor : IMessageInterceptor
        {
            public bool Handle(RemoteMessage remoteMessage) => remoteMessage.Data.ContainsKey("chat");
        }

        /// <summary>
        /// Builds the adapter over the current cross-platform push plugin. The factory lambda wraps
        /// each received data dictionary in a PushNotification, and the activity delegate creates a
        /// new Activity on every call.
        /// </summary>
        private static AndroidCrossGeeksPushNotificationServiceAdapter NewPushNotificationService() =>
            new AndroidCrossGeeksPushNotificationServiceAdapter(new NullLogger(), Plugin.PushNotification.CrossPushNotification.Current, data => new PushNotification { Payload = data }, () => new global::Android.App.Activity());

        /// <summary>
        /// Sends a one-entry data bundle through a new interceptor, so each call arrives as a
        /// separate remote message.
        /// </summary>
        private static void Receive(string key, string value)
        {
            var message = new Bundle();
            message.PutString(key, value);
            new FirebaseMessagingServiceInterceptor().OnMessageReceived(new RemoteMessage(message));
        }

        /// <summary>
        /// Filters the recorded JNI calls by method name. A null receiver matches calls on any
        /// object; otherwise only calls whose Receiver equals the object given are kept.
        /// </summary>
        private static IEnumerable<JniInvocation> CallsOf(string name, object receiver = null) =>
            JniRuntime.Invocations.Where(i => i.Name == name && (receiver == null || i.Receiver == receiver));

        [Fact]
        public void PushNotificationReceivedWhileRunningReachesTheServiceWithItsData()
        {
            var service = NewPushNotificationService();
            var received = new List<Notification<IPushNotification>>();
            // The subscription must exist before the message is sent, because the list only
            // collects what arrives after this point.
            service.Notifications.Subscribe(received.Add);

            var message = new Bundle();
            message.PutString("title", "Issue assigned");
            message.PutString("body", "Crack in wall B2");
            new FirebaseMessagingServiceInterceptor().OnMessageReceived(new RemoteMessage(message));

            // Assert.Single also fails if the message was delivered twice.
            var notification = Assert.Single(received);
            Assert.Equal(NotificationState.Displayed, notification.State);
            Assert.Equal("Issue assigned", notification.PushNotification.Title);
            Assert.Equal("Crack in wall B2", notification.PushNotification.Body);
        }

        [Fact]
        public void MessageClaimedByAnInterceptorIsNotHandledAsNotification()
        {
            var service = NewPushNotificationService();
            var received = new List<Notification<IPushNotification>>();
            service.Notifications.Subscribe(received.Add);
            // The interceptor is added after the service is built and before either message is
            // sent. The chat message is claimed by it, so only the titled message ends up in the
            // list.
            FirebaseMessagingServiceInterceptor.AddInterceptor(new ChatMessageInterceptor());

            Receive("chat", "Hello from support");
            Receive("title", "Form submitted");

            Assert.Equal("Form submitted", Assert.Single(received).PushNotification.Title);
        }

        [Fact]
        public async Task RegisteringMakesADeviceTokenThatUnregisteringTakesBack()
        {
            var service = NewPushNotificationService();
            string token = null;
            // The subscription keeps only the latest token pushed. The null check after
            // unregistering holds only if unregistering pushes null through the same stream.
            service.DeviceToken.Subscribe(t => token = t);

            await service.RegisterAsync();
            Assert.False(string.IsNullOrEmpty(token));
            Assert.True(await service.IsRegisteredAsync());

            await service.UnregisterAsync();
            Assert.Null(token);
            Assert.False(await service.IsRegisteredAsync());
        }

        [Fact]
        public async Task SupportChatOpensForTheSignedInUser()
        {
            var context = new global::Android.App.Activity();
            var service = new AndroidFreshchatMessengerSupportService(new NullLogger(), () => context);

            await service.RegisterUserAsync(new SupportUser { Id = "user-17", Name = "Ada Site", Email = "ada@example.com" });
            await service.DisplayAsync();

            Assert.True(service.IsDisplayed);
            // For identifyUser, index 0 is checked against the user id here, while the
            // help-articles test reads the restore id at index 1 of the same call.
            Assert.Contains(CallsOf("identifyUser"), i => (string)i.Arguments[0] == "user-17");
            Assert.Contains(CallsOf("showConversations"), i => i.Arguments[0] == context);
            // The email is read back from the SDK's user object for the same context, so
            // registration must have stored it there and not only passed the id to identifyUser.
            Assert.Equal("ada@example.com", Com.Freshchat.Consumer.Sdk.Freshchat.GetInstance(context).User.Email);
        }

        [Fact]
        public async Task HelpArticlesOpenForTheUserTheRestoreIdNames()
        {
            var context = new global::Android.App.Activity();
            var service = new AndroidFreshchatFAQSupportService(() => context);

            service.SetRestoreId("restore-5");
            await service.DisplayAsync();

            Assert.True(service.IsDisplayed);
            Assert.Contains(CallsOf("identifyUser"), i => (string)i.Arguments[1] == "restore-5");
            Assert.Contains(CallsOf("showFAQs"), i => i.Arguments[0] == context);
        }

        [Fact]
        public void BalloonTooltipIsBuiltAndShownForItsView()
        {
            var context = new global::Android.App.Activity();
            var anchor = new global::Android.Views.View(context);

            // The builder is given the text and a bottom arrow, then Build creates the balloon
            // that is shown above the anchor.
            var balloon = new Balloon.Builder(context).SetText("Tap to add a photo")
                                                      .SetArrowOrientation(ArrowOrientation.Bottom)
                                                      .Build();
            balloon.ShowAlignTop(anchor);

            // Passing the balloon as the receiver limits the match to calls made on this instance,
            // so calls from any other balloon do not count.
            Assert.Contains(CallsOf("showAlignTop", balloon), i => i.Arguments[0] == anchor);
        }
    }
}
