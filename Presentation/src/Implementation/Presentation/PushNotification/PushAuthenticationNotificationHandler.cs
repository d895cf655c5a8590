/*
 * Opens an approval screen for push authentication requests. A notification is handled if the user
 * opened it or the app is in the foreground. Its payload must carry "attemptId" and "location" as
 * strings; then a modal is presented and a view model factory builds the screen from those two
 * values. Any other payload is only traced.
 */
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Navigation;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.PushNotification;
using Presentation.ViewModel.Authentication;
using System;

namespace Presentation.Implementation.Presentation.PushNotification
{
    public class PushAuthenticationNotificationHandler<TNotification> : IPushNotificationHandler<TNotification>
        where TNotification : IPushNotification
    {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IApplicationLifecycleManager _applicationLifecycleManager;
        private readonly Func<(string attemptId, string locationString), AuthenticationPushAuthenticationApprovalViewModel> _authenticationPushAuthenticationApprovalViewModelFactory;


        public PushAuthenticationNotificationHandler(
            ILogger logger,
            INavigationService navigationService,
            IApplicationLifecycleManager applicationLifecycleManager,
            Func<(string attemptId, string locationString), AuthenticationPushAuthenticationApprovalViewModel>
                authenticationPushAuthenticationApprovalViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            applicationLifecycleManager.AssertNotNull(nameof(applicationLifecycleManager));
            authenticationPushAuthenticationApprovalViewModelFactory.AssertNotNull(nameof(authenticationPushAuthenticationApprovalViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _applicationLifecycleManager = applicationLifecycleManager;
            _authenticationPushAuthenticationApprovalViewModelFactory = authenticationPushAuthenticationApprovalViewModelFactory;
        }

        public string Name => "PushAuthenticationNotificationHandler";

        public void Handle(Notification<TNotification> notification)
        {
            // Both conditions must hold to skip: a notification received while the app is in the
            // background is ignored. A notification received in the foreground, or one opened in
            // any app state, goes on.
            if (notification.State != NotificationState.Opened && _applicationLifecycleManager.CurrentState != ApplicationState.Foreground)
            {
                return;
            }


            // When a key is missing, TryGetValue leaves the out variable null, so the type test
            // below fails for it.
            notification.PushNotification.Payload.TryGetValue("attemptId", out var attemptIdObject);
            notification.PushNotification.Payload.TryGetValue("location", out var locationObject);

            // check if it's an authentication push notification
            if (attemptIdObject is string attemptIdString && locationObject is string locationString)
            {
                _logger.Debug($"Handling push authentication notification...");

                // The task from PresentModalAsync is not awaited, so Handle returns without
                // waiting for the modal to appear.
                _navigationService
                    .PresentModalAsync(
                        () => _authenticationPushAuthenticationApprovalViewModelFactory((attemptIdString, locationString)));
            }
            else
            {
                _logger.Trace($"This is not a push authentication notification...");
            }
        }
    }
}
