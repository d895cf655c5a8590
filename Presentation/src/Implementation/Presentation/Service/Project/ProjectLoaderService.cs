/*
 * Loads a project as the current one and moves the UI into it: it leaves any previously loaded
 * project, sets the project as current, and pushes the project's launch pad. In the background it
 * reloads permissions and automation rules and replaces the running automation daemon. When a
 * feature flag is on, it may ask the user once per project, for the life of this service instance,
 * which team to represent. Loads run one at a time behind a semaphore. Any failure in the awaited
 * steps clears the current project and shows an error dialog, which can show the full exception
 * and copy it to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Clipboard;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Daemon;
using Business.Contract.Daemon.Automation;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.AutomationRule;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Project;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.Extension.Entity.Project;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class ProjectLoaderService : IProjectLoaderService
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IFeatureFlagProvider _featureFlagProvider;

        private readonly IProjectManager _projectManager;
        private readonly IUserManager _userManager;
        private readonly INavigationService _navigationService;
        private readonly IProjectService _projectService;
        private readonly Lazy<IPermissionService> _lazyPermissionService;
        private readonly Lazy<IAutomationRuleService> _lazyAutomationRuleService;
        /// <summary>
        /// Called on every project load, so each load gets a fresh daemon rather than reusing the
        /// previous one.
        /// </summary>
        private readonly Func<IAutomationDaemon> _automationDaemonFactory;
        private readonly IUserService _userService;
        private readonly IDialogService _dialogService;
        private readonly IClipboardService<string> _clipboardService;

        private readonly Func<ProjectListViewModel> _projectListViewModelFactory;
        private readonly Func<IUser, IProject, ProjectLaunchPadViewModel> _projectLaunchPadViewModelFactory;

        /// <summary>
        /// The only daemon this service keeps, replaced on each load; it is read and written only
        /// inside the section guarded by _automationDaemonSemaphore.
        /// </summary>
        private IAutomationDaemon _automationDaemon;
        /// <summary>
        /// Count of 1 serializes the stop, dispose, reload and start sequence. That sequence runs
        /// in a task that LoadProjectAsync never awaits, so two quick loads could otherwise swap
        /// the daemon at the same time.
        /// </summary>
        private readonly SemaphoreSlim _automationDaemonSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Count of 1, so overlapping LoadProjectAsync calls queue up and run one after another.
        /// </summary>
        private readonly SemaphoreSlim _projectLoadingSemaphore;
        /// <summary>
        /// Project ids for which the team dialog has already been shown. It is held only in memory,
        /// so the prompt can appear again in a new instance.
        /// </summary>
        private readonly HashSet<string> _runtimeProjectExplicitTeamPickingPrompt;

        public ProjectLoaderService(
            ILogger logger,
            IEventTracker eventTracker,
            IFeatureFlagProvider featureFlagProvider,

            IProjectManager projectManager,
            IUserManager userManager,
            INavigationService navigationService,
            IProjectService projectService,
            Lazy<IPermissionService> lazyPermissionService,
            Lazy<IAutomationRuleService> lazyAutomationRuleService,
            Func<IAutomationDaemon> automationDaemonFactory,
            IUserService userService,
            IDialogService dialogService,
            IClipboardService<string> clipboardService,

            Func<ProjectListViewModel> projectListViewModelFactory,
            Func<IUser, IProject, ProjectLaunchPadViewModel> projectLaunchPadViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            projectManager.AssertNotNull(nameof(projectManager));
            userManager.AssertNotNull(nameof(userManager));
            navigationService.AssertNotNull(nameof(navigationService));
            projectService.AssertNotNull(nameof(projectService));
            lazyPermissionService.AssertNotNull(nameof(lazyPermissionService));
            lazyAutomationRuleService.AssertNotNull(nameof(lazyAutomationRuleService));
            automationDaemonFactory.AssertNotNull(nameof(automationDaemonFactory));
            userService.AssertNotNull(nameof(userService));
            dialogService.AssertNotNull(nameof(dialogService));
            clipboardService.AssertNotNull(nameof(clipboardService));
            projectListViewModelFactory.AssertNotNull(nameof(projectListViewModelFactory));
            projectLaunchPadViewModelFactory.AssertNotNull(nameof(projectLaunchPadViewModelFactory));

            _logger = logger;
            _eventTracker = eventTracker;
            _featureFlagProvider = featureFlagProvider;

            _projectManager = projectManager;
            _userManager = userManager;
            _navigationService = navigationService;
            _projectService = projectService;
            _lazyPermissionService = lazyPermissionService;
            _lazyAutomationRuleService = lazyAutomationRuleService;
            _userService = userService;
            _automationDaemonFactory = automationDaemonFactory;
            _dialogService = dialogService;
            _clipboardService = clipboardService;

            _projectListViewModelFactory = projectListViewModelFactory;
            _projectLaunchPadViewModelFactory = projectLaunchPadViewModelFactory;

            _runtimeProjectExplicitTeamPickingPrompt = new HashSet<string>();
            _projectLoadingSemaphore = new SemaphoreSlim(1);
        }

        /// <summary>
        /// The semaphore is held for the whole load, including the team dialog and any error
        /// dialogs. A second call waits until the user has answered them.
        /// </summary>
        public async Task LoadProjectAsync(IProject project)
        {
            project.AssertNotNull(nameof(project));

            // Awaited before the already-loaded check, so a queued call for the same project
            // returns early once the first call has succeeded.
            await _projectLoadingSemaphore.WaitAsync();
            try
            {
                // Compares by Id, not by reference. When nothing is loaded, the null-conditional
                // gives null, which never equals a project id.
                if (_projectManager.CurrentProject?.Id == project.Id)
                {
                    _logger.Info($"Project {project.ToLogString()} already loaded");
                    return;
                }

                // If there IS a previously loading project, rollback to the previous screen, and hide the menu
                if (_projectManager.CurrentProject != null)
                {
                    // Runs only when switching away from a loaded project; the very first load
                    // skips this navigation.
                    await _navigationService.NavigateToAsync<ProjectListViewModel>(_projectListViewModelFactory, true);
                }

                // Awaited, so the outer finally releases the semaphore only after this whole body,
                // including the catch block, has finished.
                await Task.Run(async () =>
                {
                    // Captured once so the launch pad, both reloads and the team lookups all use
                    // the same user, even if LoggedInUser changes while they run.
                    var loggedInUser = _userManager.LoggedInUser;
                    try
                    {
                        // FirstOrDefaultAsync completes on the stream's first value, or with the
                        // default if the stream completes empty. An error from the stream ends up
                        // in the catch block, before the project is made current.
                        var observableUnsynchronized = _projectService.ObserveUnsynchronizedChanges(project).FirstOrDefaultAsync();
                        var projectUnsynchronized = await observableUnsynchronized;

                        // Set before the launch pad, the background reloads and the team prompt
                        // run, so anything they build or trigger sees the new project as current.
                        // The catch block resets it to null on any failure further on.
                        _projectManager.CurrentProject = project;

                        // Started but not awaited yet, so the permission and automation reloads
                        // below begin while navigation is still in progress.
                        var pushLaunchPadTask = _navigationService.PushToNavigationStackAsync<ProjectLaunchPadViewModel>(() =>
                        {
                            // The factory runs when the navigation service invokes this lambda and
                            // gets the captured user and the project being loaded.
                            return _projectLaunchPadViewModelFactory.Invoke(
                                loggedInUser, project);
                        }, true);

                        // Load both the permissions and the automation rules, but don't wait for those to complete
                        _ = Task.WhenAll(
                            Task.Run(() => _lazyPermissionService.Value.ReloadPermissionsAsync(loggedInUser, project)),
                            Task.Run(async () =>
                            {
                                // This task and the permission reload are fire-and-forget. Their
                                // exceptions never reach the catch block below and do not clear
                                // CurrentProject.
                                await _automationDaemonSemaphore.WaitAsync();
                                try
                                {
                                    // A daemon left over from an earlier load is stopped only if
                                    // it reports Running; otherwise it is just disposed.
                                    if (_automationDaemon != null && _automationDaemon.CurrentState == DaemonState.Running)
                                    {
                                        // StopAsync is not awaited, so Dispose on the next line
                                        // runs while the stop may still be in progress.
                                        _ = _automationDaemon.StopAsync();
                                    }

                                    // Null on the first load after construction, hence the
                                    // null-conditional.
                                    _automationDaemon?.Dispose();

                                    // Rules for the new project are reloaded before the new daemon
                                    // is created and started, so the daemon starts only after this
                                    // reload has completed.
                                    await _lazyAutomationRuleService.Value.ReloadAutomationRulesAsync(loggedInUser, project, false);
                                    _automationDaemon = _automationDaemonFactory.Invoke();
                                    await _automationDaemon.StartAsync();
                                }
                                finally
                                {
                                    // Released in finally, so a failed reload or start does not
                                    // block the daemon swap of later loads.
                                    _automationDaemonSemaphore.Release();
                                }
                            }));

                        // Only the launch pad push is awaited here. If it fails, the catch block
                        // runs even though the background reloads may keep going.
                        await pushLaunchPadTask;

                        // With the flag off, nothing is recorded in the prompt set, so turning the
                        // flag on later still prompts for projects already opened.
                        if (_featureFlagProvider.TeamSelectionOnProjectOpenedEnabled)
                        {
                            // Only ask the user to change the team once
                            if (!_runtimeProjectExplicitTeamPickingPrompt.Contains(project.Id))
                            {
                                // Fetched only when this project has not been prompted yet,
                                // avoiding the call on later loads.
                                var userTeams = await _userService.GetUserTeamsAsync(loggedInUser);

                                // If the user is not part of more than 1 team, don't show anything
                                if (userTeams.Count() > 1)
                                {
                                    // Reached only with two or more teams. With exactly one team
                                    // the project id is not recorded, so the team count is checked
                                    // again on the next load.
                                    _logger.Info("Asking the user to pick a team as it is the first time the project is opened");
                                    var currentTeam = await _userService.GetUserDefaultTeamAsync(loggedInUser);

                                    _eventTracker.UserEvent("Change team the user is representing");
                                    // Each button id is the team id and its title is the team
                                    // name. Sorting by title means teams named "Ops" and "Dev"
                                    // appear as Dev, then Ops.
                                    var buttons = userTeams.Select(t => new DialogButton(t.Id)
                                    {
                                        Style = DialogButton.DialogButtonStyle.Normal,
                                        Title = t.Name
                                    })
                                    .OrderBy(b => b.Title).ToList();

                                    // Dismissable, so closing the dialog gives no clicked button.
                                    // If there is no default team, currentTeam?.Name is null and
                                    // string.Format inserts an empty string in its place.
                                    var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                                    {
                                        Title = Strings.ProjectSelectionPickDefaultTeamDialogTitle,
                                        IsDismissable = true,
                                        Message = string.Format(Strings.ProjectSelectionPickDefaultTeamDialogMessage, currentTeam?.Name),
                                        Buttons = buttons,
                                        Type = DialogConfiguration.DialogType.Auto
                                    }.Build());

                                    // If no button was clicked, user closed the dialog, so no need to do anything, keep current user team
                                    var clickedButton = dialogResult?.ButtonClicked;
                                    // Maps the clicked button back to a team through the shared
                                    // id. For example, clicking the button with id "t2" selects
                                    // the team whose Id is "t2"; an id with no matching team gives
                                    // null and the team is left unchanged.
                                    var newTeam = clickedButton != null
                                        ? userTeams.FirstOrDefault(t => t.Id == clickedButton.Id)
                                        : null;
                                    if (newTeam != null)
                                    {
                                        _logger.Info("The user explicitly picked a team");
                                        _eventTracker.UserEvent($"Changing user's team to {newTeam}");
                                        // Runs only on an explicit choice, even if the user picks
                                        // the team that is already current.
                                        await _userManager.SetCurrentUserTeamAsync(newTeam);
                                    }
                                    else
                                    {
                                        _logger.Info("The user didn't explicitly pick a team");
                                    }

                                    // Recorded whether the user picked a team or dismissed the
                                    // dialog, so either outcome counts as answered for this
                                    // project. An exception earlier in this block skips this line,
                                    // and the prompt shows again on the next load.
                                    _runtimeProjectExplicitTeamPickingPrompt.Add(project.Id);
                                }
                                else
                                {
                                    _logger.Info("The user is part of 1 team only, skipping team selection");
                                }
                            }
                            else
                            {
                                _logger.Info("The user already opened the project, skipping team selection");
                            }
                        }
                        else
                        {
                            _logger.Debug("Feature TeamSelectionOnProjectOpenedEnabled is disabled");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures from the unsynchronized-changes check, the launch pad
                        // push and the team selection steps; the fire-and-forget reloads do not
                        // land here.
                        _logger.Error(ex);

                        // Not dismissable and requires acknowledgement, so the user must press
                        // either "ok" or "error" before the load finishes and the semaphore is
                        // released.
                        var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                        {
                            Title = string.Format(Strings.ErrorHandlingProjectErrorDialogTitle, project.DisplayName),
                            Message = Strings.ErrorHandlingProjectErrorDialogMessage,
                            Buttons = new List<DialogButton>
                        {
                            new DialogButton("ok")
                            {
                                IsEnabled = Observable.Return(true),
                                Title = Strings.ButtonOkTitle,
                                Style = DialogButton.DialogButtonStyle.Normal
                            },
                            new DialogButton("error")
                            {
                                IsEnabled = Observable.Return(true),
                                Title = Strings.ErrorHandlingShowErrorLogsButtonTitle,
                                Style = DialogButton.DialogButtonStyle.Normal
                            }
                        },
                            IsDismissable = false,
                            Type = DialogConfiguration.DialogType.RequireAcknowledgement
                        }.Build());

                        // Any button other than "error" skips the log dialog and goes straight to
                        // clearing the current project.
                        if (dialogResult.ButtonClicked?.Id == "error")
                        {
                            // Shows ex.ToString(), which includes the exception type, message,
                            // inner exceptions and stack trace, not just the message.
                            dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                            {
                                Title = Strings.ErrorHandlingErrorLogDialogTitle,
                                Message = ex.ToString(),
                                Buttons = new List<DialogButton>
                                {
                                    new DialogButton("ok")
                                    {
                                        IsEnabled = Observable.Return(true),
                                        Title = Strings.ButtonOkTitle,
                                        Style = DialogButton.DialogButtonStyle.Normal
                                    },
                                    new DialogButton("copy")
                                    {
                                        IsEnabled = Observable.Return(true),
                                        Title = Strings.ButtonCopyToClipboardTitle,
                                        Style = DialogButton.DialogButtonStyle.Normal
                                    }
                                },
                                IsDismissable = false,
                                Type = DialogConfiguration.DialogType.RequireAcknowledgement
                            }.Build());

                            if (dialogResult?.ButtonClicked?.Id == "copy")
                            {
                                // Copies the same text the dialog showed, so what is pasted
                                // matches what the user saw.
                                await _clipboardService.ToClipboardAsync(ex.ToString());
                            }
                        }

                        // Cleared last, after the dialogs close. A later LoadProjectAsync for the
                        // same project then passes the already-loaded check and retries instead of
                        // returning early.
                        _projectManager.CurrentProject = null;
                    }
                });
            }
            finally
            {
                // In finally, so an exception from the error dialogs or the clipboard still frees
                // the next queued load.
                _projectLoadingSemaphore.Release();
            }
        }
    }
}
