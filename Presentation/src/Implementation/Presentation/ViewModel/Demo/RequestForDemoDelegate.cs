/*
 * Turns a finished demo-account request into a signed-in session with the demo project open.
 * HandleDemoAccountAssync points the configuration at the returned company URL and signs in with
 * the demo user's e-mail and password. It then waits until the project list contains the demo
 * project and navigates to a list showing only that project. Next it waits for that project to
 * leave the not-downloaded state and for its running synchronization to stop, and then loads it.
 * Any exception along the way is rethrown as a ServiceErrorException carrying a localized login
 * message.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

using Business.Contract.Service.Authentication;
using Business.Contract.Service.Demo;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;

using Common.Contract.Logger;
using Common.Extension;

using EntitySynchronizer.Contract.Entity;

using Presentation.Contract.Manager;
using Presentation.Contract.Service.Project;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Demo;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Project;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Demo {
    public class RequestForDemoDelegate : RequestForDemoViewModel.IRequestForDemoDelegate {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IConfigurationManager _configurationManager;
        private readonly IAuthenticationService _authenticationService;
        private readonly IProjectService _projectService;
        private readonly IProjectSynchronizationService _projectSynchronizationService;
        private readonly IProjectManager _projectManager;
        private readonly IProjectLoaderService _projectLoaderService;
        /// <summary>
        /// Builds the project list view model from a sequence of projects; here it is always called
        /// with a one-element array holding the demo project.
        /// </summary>
        private readonly Func<System.Collections.Generic.IEnumerable<global::Business.Contract.Model.Project.IProject>, ProjectListViewModel> _projectListViewModelFactory;
        public RequestForDemoDelegate(ILogger logger,
                                      INavigationService navigationService,
                                      IConfigurationManager configurationManager,
                                      IAuthenticationService authenticationService,
                                      IProjectService projectService,
                                      IProjectSynchronizationService projectSynchronizationService,
                                      IProjectManager projectManager,
                                      IProjectLoaderService projectLoaderService,
                                      Func<System.Collections.Generic.IEnumerable<global::Business.Contract.Model.Project.IProject>, ProjectListViewModel> projectListViewModelFactory) {

            // Each dependency is checked before it is stored, so a missing registration fails at
            // construction rather than midway through the demo flow.
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            configurationManager.AssertNotNull(nameof(configurationManager));
            authenticationService.AssertNotNull(nameof(authenticationService));
            projectService.AssertNotNull(nameof(projectService));
            projectManager.AssertNotNull(nameof(projectManager));
            projectLoaderService.AssertNotNull(nameof(projectLoaderService));
            projectListViewModelFactory.AssertNotNull(nameof(projectListViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _configurationManager = configurationManager;
            _authenticationService = authenticationService;
            _projectService = projectService;
            _projectSynchronizationService = projectSynchronizationService;
            _projectManager = projectManager;
            _projectLoaderService = projectLoaderService;
            _projectListViewModelFactory = projectListViewModelFactory;

        }

        public async Task HandleDemoAccountAssync(IDemoRequestResult result) {
            // The method reads User.Email, User.Password and Project.Id below, so all three
            // objects must be non-null before anything else happens.
            result.AssertNotNull(nameof(result));
            result.User.AssertNotNull(nameof(result.User));
            result.Project.AssertNotNull(nameof(result.Project));

            _logger.Info($"Demo account successfuly created: " +
                $" {result.CompanyURL}");

            // Assigned before sign-in, so the server URL is already in place for every call that
            // follows.
            _configurationManager.ServerBaseURL = result.CompanyURL;

            var username = result.User.Email;
            var password = result.User.Password;

            _logger.Trace($"Login: " +
                $" {username}");

            try {
                // Wrong credentials surface as AuthenticationIncorrectUserNameOrPasswordException,
                // which the first catch maps to the authentication-failed message.
                await _authenticationService.AuthenticateWithPasswordAsync(username, password);


                // Waits for the project list that the sign-in refreshes to hold the demo project.
                var allProjectsStatuses = await _projectService.ObserveProjects().FirstAsync(aggs => aggs.Any(agg => agg.Project.Id == result.Project.Id));
                var projects = allProjectsStatuses.Select(agg => agg.Project);
                // Cannot be null here: the awaited list was only accepted once some entry had this
                // Id.
                var demoProject = projects.FirstOrDefault(p => p.Id == result.Project.Id);
                // The view model is built lazily through the factory lambda, and the list it shows
                // holds only the demo project.
                await _navigationService.NavigateToAsync(() => _projectListViewModelFactory(new[] { demoProject }));
                // The list begins the download once the user picks its synchronization mode: waits
                // for the project downloaded, then for its synchronization to stop.
                await _projectService.ObserveProjects().FirstAsync(aggs => aggs.Any(agg => agg.Project.Id == demoProject.Id && agg.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded));
                // WhenAnyValue emits the current Status first, so a synchronization that has
                // already stopped ends the wait at once. Every status other than
                // SucceededPerfectly or Faulted keeps waiting. A Faulted run still goes on to
                // loading the project.
                await _projectSynchronizationService.GetRunningSynchronizationHandle(demoProject)
                                                    .WhenAnyValue(h => h.Status)
                                                    .Where((status) => (status == SynchronizationStatus.SucceededPerfectly) || (status == SynchronizationStatus.Faulted))
                                                    .FirstAsync()
                                                    .ToTask();
                _logger.Debug("Trying to set current project...");
                // Opened only after the sync has stopped: the project loader makes it the current
                // project and shows its launch pad.
                await _projectLoaderService.LoadProjectAsync(demoProject);

            } catch (global::Business.Contract.Exceptions.Authentication.AuthenticationIncorrectUserNameOrPasswordException e) {
                // This catch must stay before the general one, or wrong credentials would get the
                // generic message instead.
                throw new ServiceErrorException(Strings.LoginFormAuthenticationFailedErrorMessage, e);
            } catch (Exception e) {
                // Every other exception, including failures from navigation, the waits or loading,
                // becomes the generic login error, with the original passed along as e.
                throw new ServiceErrorException(Strings.LoginFormGenericErrorMessage, e);
            }
        }
    }
}
