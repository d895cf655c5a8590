/*
 * Reacts to each successful authentication event by logging the flow type and method, starting a
 * company information reload from the server, refreshing projects and, for a full authentication
 * flow, navigating to the project list screen. Init subscribes once and returns a composite
 * disposable holding that subscription, so disposing it stops the handling. Exceptions raised
 * inside the handler go to the error tracker instead of reaching the observable.
 */
using System;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Company;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Initializer;
using System.Reactive;
using Business.Contract.Service.Project;
using Presentation.ViewModel.Project;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class AuthenticationEventHandlerAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IAuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;
        private readonly ICompanyService _companyService;
        private readonly IProjectService _projectService;
        /// <summary>
        /// Passed unchanged to the navigation service, which receives the factory rather than an
        /// already built view model.
        /// </summary>
        private readonly Func<ProjectListViewModel> _projectListViewModelFactory;

        public AuthenticationEventHandlerAppInitializer(
            ILogger logger,
            IErrorTracker errorTracker,
            IAuthenticationService authenticationService,
            INavigationService navigationService,
            ICompanyService companyService,
            IProjectService projectService,
            Func<ProjectListViewModel> projectListViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            authenticationService.AssertNotNull(nameof(authenticationService));
            navigationService.AssertNotNull(nameof(navigationService));
            projectService.AssertNotNull(nameof(projectService));
            projectListViewModelFactory.AssertNotNull(nameof(projectListViewModelFactory));

            _logger = logger;
            _errorTracker = errorTracker;
            _authenticationService = authenticationService;
            _navigationService = navigationService;
            _companyService = companyService;
            _projectService = projectService;
            _projectListViewModelFactory = projectListViewModelFactory;
        }

        public IDisposable Init()
        {
            var disposables = new CompositeDisposable();

            // Each event x is a pair: Item1 is the AuthenticationFlowType and Item2 the method
            // used, and both appear in the log line.
            _authenticationService.AuthenticationSucessful
                                  .Subscribe(async x =>
                                   {
                                       try
                                       {
                                           _logger.Info($"Authentication [{x.Item1}] successful using method: {x.Item2}");

                                           // The returned task is not awaited, so the company load
                                           // runs alongside the project refresh and does not hold
                                           // up navigation.
                                           _companyService.GetCompanyInformationAsync(loadFromServer: true);

                                           // Awaited before navigating, so the project list screen
                                           // is opened only after the refresh has finished.
                                           await _projectService.RefreshProjectsAsync();

                                           // Other flow types still reload company and project
                                           // data but leave the current screen in place.
                                           if (x.Item1 == AuthenticationFlowType.Authentication)
                                           {
                                               await _navigationService.NavigateToAsync(_projectListViewModelFactory, true);
                                           }
                                       }
                                       catch (Exception ex)
                                       {
                                           // Catches failures from logging, the project refresh or
                                           // navigation; because nothing is rethrown, later
                                           // authentication events are still handled.
                                           _errorTracker.NotifyAndTrackError(ex);
                                       }
                                   })
                                  .DisposeWith(disposables);

            return disposables;
        }
    }
}
