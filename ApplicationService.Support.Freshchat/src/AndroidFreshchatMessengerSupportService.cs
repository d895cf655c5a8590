/*
 * Drives the Freshchat SDK for in-app support chat on Android. InitAsync must come first: it
 * starts the SDK with the account and registers a broadcast receiver. Each restore-id broadcast
 * then makes OnRestoreIdGenerated read the SDK user and push its external id and restore id to
 * RestoreId subscribers. The user calls write name, email and properties onto the SDK user;
 * RegisterUserAsync then identifies by id alone, while SetUserExternalId passes a kept restore id.
 * Every call fetches the SDK instance through the context provider instead of caching it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Support.Contract;
using ApplicationService.Support.Contract.Service;
using Com.Freshchat.Consumer.Sdk;
using Common.Contract.Logger;
using Common.Extension;
using Firebase.Messaging;

namespace ApplicationService.Support.Freshchat
{
    /// <summary>
    /// The support chat over the Freshchat SDK: the signed-in user is identified by their id, the chat
    /// opens the SDK's conversations screen, and push messages and events of the app are handed to it.
    /// </summary>
    public class AndroidFreshchatMessengerSupportService : IMessengerSupportService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Called on every use, so the SDK is always handed the provider's current context.
        /// </summary>
        private readonly Func<Context> _contextProvider;
        /// <summary>
        /// A plain Subject, so subscribers see only restore ids broadcast after they subscribe;
        /// nothing is replayed.
        /// </summary>
        private readonly ISubject<(string ExternalId, string RestoreId)> _restoreIdSubject;
        /// <summary>
        /// Built once in the constructor, so the object registered in InitAsync is this same
        /// receiver.
        /// </summary>
        private readonly RestoreIdReceiver _restoreIdReceiver;

        public AndroidFreshchatMessengerSupportService(ILogger logger, Func<Context> contextProvider)
        {
            logger.AssertNotNull(nameof(logger));
            contextProvider.AssertNotNull(nameof(contextProvider));

            _logger = logger;
            _contextProvider = contextProvider;
            _restoreIdSubject = new Subject<(string ExternalId, string RestoreId)>();
            _restoreIdReceiver = new RestoreIdReceiver(this);
        }

        /// <summary>
        /// The user's external id and the restore id the SDK generated for them, each time it tells of one.
        /// </summary>
        public IObservable<(string ExternalId, string RestoreId)> RestoreId => _restoreIdSubject;

        /// <summary>
        /// The unread count the SDK reports on each subscription; nothing when it fails.
        /// </summary>
        public IObservable<int> UnreadMessageCount => Observable.Create<int>(observer =>
        {
            // Each subscription starts a new SDK query, and the callback pushes at most one count
            // to that subscriber.
            Instance.GetUnreadCountAsync(new UnreadCountCallback(observer));
            // There is nothing to release, so disposing a subscription does not cancel the SDK's
            // query.
            return () => { };
        });

        public bool IsDisplayed { get; private set; }

        /// <summary>
        /// Looked up on each access with the context the provider gives at that moment.
        /// </summary>
        private Com.Freshchat.Consumer.Sdk.Freshchat Instance => Com.Freshchat.Consumer.Sdk.Freshchat.GetInstance(_contextProvider());

        /// <summary>
        /// Starts the SDK with the app's account and listens for the restore ids it generates.
        /// </summary>
        public Task InitAsync(string appId, string appKey, string domain)
        {
            var context = _contextProvider();
            Instance.Init(new FreshchatConfig(appId, appKey) { Domain = domain });
            // Only broadcasts carrying the SDK's restore-id action reach the receiver, and it is
            // registered on the context current at init time.
            context.RegisterReceiver(_restoreIdReceiver, new IntentFilter(Com.Freshchat.Consumer.Sdk.Freshchat.FreshchatUserRestoreIdGenerated));
            _logger.Info("Freshchat initialised");
            return Task.CompletedTask;
        }

        public Task DisplayAsync()
        {
            Com.Freshchat.Consumer.Sdk.Freshchat.ShowConversations(_contextProvider());
            // Set only once ShowConversations has returned without throwing.
            IsDisplayed = true;
            return Task.CompletedTask;
        }

        public Task DismissAsync()
        {
            // Only clears the flag that DisplayAsync sets.
            IsDisplayed = false;
            return Task.CompletedTask;
        }

        public Task RegisterUserAsync(ISupportUser supportUser)
        {
            supportUser.AssertNotNull(nameof(supportUser));

            // Name, email and properties go onto the SDK user first. The user is then identified
            // by id with no restore id, and any restore id the SDK reports afterwards arrives
            // through the receiver and RestoreId.
            UpdateUser(supportUser);
            Instance.IdentifyUser(supportUser.Id, null);
            return Task.CompletedTask;
        }

        public Task UpdateUserAsync(ISupportUser supportUser)
        {
            supportUser.AssertNotNull(nameof(supportUser));

            UpdateUser(supportUser);
            return Task.CompletedTask;
        }

        public Task UnRegisterUserAsync()
        {
            // Resets the SDK's user through the static call, using the current context.
            Com.Freshchat.Consumer.Sdk.Freshchat.ResetUser(_contextProvider());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Identifies the user with the restore id kept for them, so their earlier conversations come back.
        /// </summary>
        public void SetUserExternalId(string externalId, string restoreId)
        {
            Instance.IdentifyUser(externalId, restoreId);
        }

        public void SetPushRegistrationToken(string token)
        {
            Instance.SetPushRegistrationToken(token);
        }

        public bool IsFreshchatNotification(RemoteMessage remoteMessage)
        {
            return Com.Freshchat.Consumer.Sdk.Freshchat.IsFreshchatNotification(remoteMessage);
        }

        public void HandleFcmMessage(RemoteMessage remoteMessage)
        {
            Com.Freshchat.Consumer.Sdk.Freshchat.HandleFcmMessage(_contextProvider(), remoteMessage);
        }

        public void TrackEvent(string eventName, IDictionary<string, string> metaData)
        {
            // A null metaData passes null properties on. Each value is wrapped as a Java string
            // for the SDK's map, and the keys come from one dictionary, so none repeat.
            var properties = metaData?.ToDictionary(p => p.Key, p => (Java.Lang.Object)new Java.Lang.String(p.Value));
            Com.Freshchat.Consumer.Sdk.Freshchat.TrackEvent(_contextProvider(), eventName, properties);
        }

        private void UpdateUser(ISupportUser supportUser)
        {
            // Reads the SDK's current user, changes only name and email, and writes it back with
            // SetUser.
            var user = Instance.User;
            user.SetFirstName(supportUser.Name);
            user.SetEmail(supportUser.Email);
            Instance.SetUser(user);

            // An empty or null MetaData makes no SetUserProperties call at all.
            if (supportUser.MetaData != null && supportUser.MetaData.Count > 0)
            {
                Instance.SetUserProperties(supportUser.MetaData);
            }
        }

        private void OnRestoreIdGenerated()
        {
            // Both ids are read from the SDK user when the broadcast arrives, not from the intent.
            // A subscriber gets the pair to keep for a later SetUserExternalId.
            var user = Instance.User;
            _restoreIdSubject.OnNext((user.ExternalId, user.RestoreId));
        }

        private class RestoreIdReceiver : BroadcastReceiver
        {
            private readonly AndroidFreshchatMessengerSupportService _service;

            public RestoreIdReceiver(AndroidFreshchatMessengerSupportService service)
            {
                _service = service;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // The intent's content is ignored, because the filter in InitAsync already limits
                // deliveries to restore-id broadcasts.
                _service.OnRestoreIdGenerated();
            }
        }

        private class UnreadCountCallback : Java.Lang.Object, IUnreadCountCallback
        {
            private readonly IObserver<int> _observer;

            public UnreadCountCallback(IObserver<int> observer)
            {
                _observer = observer;
            }

            public void OnResult(FreshchatCallbackStatus status, int count)
            {
                if (status == FreshchatCallbackStatus.StatusSuccess)
                {
                    _observer.OnNext(count);
                }
                // Completes in both cases, so each subscription ends after zero or one value.
                _observer.OnCompleted();
            }
        }
    }
}
