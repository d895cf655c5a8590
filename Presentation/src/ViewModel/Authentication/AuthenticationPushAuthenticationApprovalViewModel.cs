/*
 * Shows a pending push sign-in attempt and lets the user approve or dismiss it. The constructor
 * takes the attempt id and raw location as a tuple, keeps the id for the approve call and formats
 * the location once for display. Approve sends the id to the authentication service and then pops
 * this screen, while Cancel only logs and pops, sending nothing to the service. Both commands
 * leave by popping the navigation stack, so this view model expects to have been pushed onto it.
 */
using System.Reactive;
using ReactiveUI;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.Common;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Authentication
{
    /// <summary>
    /// Asks the user to approve or cancel a push sign-in attempt, identified by an attempt id and
    /// shown with a formatted location.
    /// </summary>
    public class AuthenticationPushAuthenticationApprovalViewModel : ActivableBaseViewModel
    {
        #region Service

        private readonly INavigationService _navigationService;

        private readonly IAuthenticationService _authenticationService;

        #endregion

        #region Command

        private readonly ReactiveCommand<Unit, Unit> _approveCommand;

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;

        #endregion

        #region Property

        /// <summary>
        /// Kept so the approve call and its tracked event both name the attempt this screen was
        /// built for.
        /// </summary>
        private readonly string _attemptId;

        private readonly string _location;

        #endregion

        public AuthenticationPushAuthenticationApprovalViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IAuthenticationService authenticationService,
            (string attempId, string location) pushAuthenticationInfo)
            : base(
                  logger,
                  schedulerProvider,
                  eventTracker,
                  errorTracker)
        {
            // Checked before any field is assigned, so a missing service fails at construction
            // rather than when a command runs; the tuple values are stored as given.
            navigationService.AssertNotNull(nameof(navigationService));
            authenticationService.AssertNotNull(nameof(authenticationService));

            _navigationService = navigationService;
            _authenticationService = authenticationService;

            _attemptId = pushAuthenticationInfo.attempId;
            // The location is put into a localized template once, at construction, and Location
            // then exposes the result unchanged.
            _location = string.Format(Strings.MultipleFactorAuthenticationPushAuthenticationApprovalLocationText, pushAuthenticationInfo.location);

            _approveCommand =
                ReactiveCommand
                    .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent($"Approve authentication attempt {{ {_attemptId} }}");

                        // Approval is awaited before navigation, so navigation waits for approval
                        // to finish and errors from either are shown to the user.
                        await _authenticationService.ApprovePushAuthenticationAsync(_attemptId);

                        await _navigationService.PopNavigationStackAsync();
                    })
                    .HandleException(this);

            // Cancel never calls the authentication service, so this screen does not decline the
            // attempt; the user only leaves the screen.
            _cancelCommand =
                ReactiveCommand
                    .Create(() =>
                    {
                        EventTracker.UserEvent("Cancel");

                        _navigationService.PopNavigationStackAsync();
                    });
        }

        public ReactiveCommand<Unit, Unit> ApproveCommand => _approveCommand;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public string Location => _location;
    }
}
