/*
 * Drives the screen where the user gives a company code or an API URL before signing in. The
 * constructor builds a child CompanyUrlViewModel from a factory, and both of its input fields feed
 * the Proceed command. Proceed asks the child for the API URL, stores it as the server base URL in
 * configuration, and pushes the user-name screen. If any of those steps fails, it shows a generic
 * error message instead. While the screen is active, editing the URL clears that message after a
 * short throttle. Back pops the navigation stack, and Check for update hands off to the updater
 * service.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Autofac;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Helpers;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Manager;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Company;
using Presentation.ViewModel.Common;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Service.Application;

namespace Presentation.ViewModel.Authentication
{
    public class AuthenticationCompanyUrlViewModel : ActivableBaseViewModel, IValidatableViewModel
    {
        #region Services

        private readonly IConfigurationManager _configurationManager;

        private readonly INavigationService _navigationService;

        private readonly IConstantProvider _constantProvider;

        /// <summary>
        /// Invoked once in the constructor to build the child view model that holds the code and
        /// URL inputs.
        /// </summary>
        private readonly Func<CompanyUrlViewModel> _companyUrlViewModelViewModelFactory;

        /// <summary>
        /// Handed uncalled to the navigation service, which decides when to build the next screen
        /// from it.
        /// </summary>
        private readonly Func<AuthenticationUserNameViewModel> _authenticationUserNameViewModelFactory;

        private readonly Func<string> _applicationVersionProvider;

        private readonly IApplicationUpdaterService _applicationUpdaterService;

        #endregion

        #region Commands

        private readonly ReactiveCommand<Unit,Unit> _proceedCommand;

        private readonly ReactiveCommand<Unit,Unit> _backCommand;

        private readonly ReactiveCommand<Unit,Unit> _checkForUpdateCommand;

        #endregion

        public AuthenticationCompanyUrlViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IConstantProvider constantProvider,
            INavigationService navigationService,
            IConfigurationManager configurationManager,
            Func<CompanyUrlViewModel> companyUrlViewModelViewModelFactory,
            Func<AuthenticationUserNameViewModel> authenticationUserNameViewModelFactory,
            Func<string> applicationVersionProvider,
            IApplicationUpdaterService applicationUpdaterService)
            : base(
                  logger,
                  schedulerProvider,
                  eventTracker,
                  errorTracker)
        {
            _constantProvider = constantProvider;
            _navigationService = navigationService;
            _configurationManager = configurationManager;
            _companyUrlViewModelViewModelFactory = companyUrlViewModelViewModelFactory;
            _authenticationUserNameViewModelFactory = authenticationUserNameViewModelFactory;
            _applicationVersionProvider = applicationVersionProvider;
            _applicationUpdaterService = applicationUpdaterService;

            // Created before canProceed is built so WhenAnyValue observes a non-null child, and
            // the property is get-only, so the observed child never changes afterwards.
            CompanyUrlViewModel = _companyUrlViewModelViewModelFactory();

            ValidationContext = new ValidationContext();

            // True when at least one input is non-empty: code "abc" with a null URL gives true,
            // while both null or "" gives false and disables Proceed.
            var canProceed =
                this
                    .WhenAnyValue(
                         x => x.CompanyUrlViewModel.CompanyCode,
                         x => x.CompanyUrlViewModel.ApiUrl,
                         (companyCode, apiUrl) => !string.IsNullOrEmpty(companyCode) || !string.IsNullOrEmpty(apiUrl));

            _proceedCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: async () =>
                        {
                            // The catch covers URL resolution, the configuration write and
                            // navigation, so a failure in any of them becomes the generic message
                            // here rather than reaching the command's ThrownExceptions.
                            try
                            {
                                var baseUrl = CompanyUrlViewModel.GetCompanyApiUrl();

                                EventTracker.UserEvent($"Submit URL {{ {baseUrl} }}");

                                // Written before navigating, so the user-name screen and anything
                                // it calls already see the new base URL.
                                _configurationManager.ServerBaseURL = baseUrl;

                                await navigationService.PushToNavigationStackAsync(_authenticationUserNameViewModelFactory);
                            }
                            catch (Exception ex)
                            {
                                // Shown to the user until the throttled URL subscription in
                                // WhenActivated clears it.
                                ProceedResultMessage = InformativeMessage.Error(Strings.LoginFormGenericErrorMessage);

                                ErrorTracker.TrackError(ex);
                            }
                        },
                        canExecute: canProceed,
                        outputScheduler: SchedulerProvider.MainThreadScheduler);

            // With no canExecute given, Back is enabled whenever it is not already running,
            // because ReactiveCommand blocks overlapping executions.
            _backCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: () =>
                        {
                            EventTracker.UserEvent($"Back");

                            return _navigationService.PopNavigationStackAsync();
                        });

            // Like Back, this has no extra condition; what an update check does is left entirely
            // to the updater service.
            _checkForUpdateCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: () =>
                        {
                            EventTracker.UserEvent($"Check for update");

                            return _applicationUpdaterService.CheckForUpdateAsync();
                        });
        }

        protected override void WhenActivated(
            CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current URL on subscription and then each change. Once input
            // pauses for the throttle span, the message is reset to null, so an error from a
            // failed Proceed disappears after the user edits the URL. Editing only CompanyCode
            // does not clear it, and the subscription ends when the activation disposables are
            // disposed.
            this
                .WhenAnyValue(x => x.CompanyUrlViewModel.ApiUrl)
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .Select(_ => default(InformativeMessage))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProceedResultMessage)
                .DisposeWith(disposables);

        }

        public ValidationContext ValidationContext { get; }

        public CompanyUrlViewModel CompanyUrlViewModel { get; }

        /// <summary>
        /// Fody's [Reactive] weaving raises property-change notifications, which the BindTo above
        /// and the view's bindings rely on.
        /// </summary>
        [Reactive]
        public InformativeMessage ProceedResultMessage { get; private set; }

        [Reactive]
        public string ApplicationVersion { get; private set; }

        public ReactiveCommand<Unit,Unit> ProceedCommand => _proceedCommand;

        public ReactiveCommand<Unit,Unit> BackCommand => _backCommand;

        public ReactiveCommand<Unit,Unit> CheckForUpdateCommand => _checkForUpdateCommand;
    }
}
