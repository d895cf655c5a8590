/*
 * Works out how a project should be synchronized. It returns the options already stored by the
 * synchronization service, or, when there are none, asks the user through one or two modal pickers
 * built from the injected factory. The first picker chooses between online and offline, and
 * choosing online opens a second picker for how much to download. Each picker is presented, its
 * first action is awaited, and the flow waits until the picker is no longer shown before going on.
 * Cancelling either picker ends the flow with an OperationCanceledException instead of a result.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract;
using Business.Contract.Service.Project.Synchronization;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Project;
using Presentation.Icon;
using Presentation.ViewModel.Picker.Project;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Service.Project;

public class ProjectSynchronizationOptionsService: IProjectSynchronizationOptionsService
{
    private readonly ILogger _logger;
    private readonly IEventTracker _eventTracker;
    private readonly INavigationService _navigationService;
    private readonly IProjectSynchronizationService _projectSynchronizationService;
    /// <summary>
    /// Builds a picker view model from a read-only list of options and an optional title
    /// configuration; both pickers below are created through it.
    /// </summary>
    private readonly Func<ReadOnlyObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>, ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModePickerOptions?, ProjectSynchronizationModePickerViewModel> _projectSynchronizationModeOptionnPickerViewModelFactory;

    public ProjectSynchronizationOptionsService(
        ILogger logger,
        IEventTracker eventTracker,
        INavigationService navigationService,
        IProjectSynchronizationService projectSynchronizationService,
        Func<ReadOnlyObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>, ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModePickerOptions?, ProjectSynchronizationModePickerViewModel> projectSynchronizationModeOptionnPickerViewModelFactory
    )
    {
        logger.AssertNotNull(nameof(logger));
        eventTracker.AssertNotNull(nameof(eventTracker));
        navigationService.AssertNotNull(nameof(navigationService));
        projectSynchronizationService.AssertNotNull(nameof(projectSynchronizationService));
        projectSynchronizationModeOptionnPickerViewModelFactory.AssertNotNull(nameof(projectSynchronizationModeOptionnPickerViewModelFactory));

        _logger = logger;
        _eventTracker = eventTracker;
        _navigationService = navigationService;
        _projectSynchronizationService = projectSynchronizationService;
        _projectSynchronizationModeOptionnPickerViewModelFactory = projectSynchronizationModeOptionnPickerViewModelFactory;
    }

    /// <summary>
    /// Retrieve synchronization options for a specific project.
    /// </summary>
    public async Task<SynchronizationOptions> GetProjectSynchronizationOptionsAsync(IProject project)
    {
        project.AssertNotNull(nameof(project));

        // Stored options short-circuit the prompt entirely; a null result means no mode has been
        // chosen yet for this project, so the user is asked.
        var currentOptions = await _projectSynchronizationService.GetProjectSynchronizationOptionsAsync(project);

        if (currentOptions != null)
        {
            _logger.Info("Synchronization option for this project is already defined");

            return currentOptions.Value;
        }
        
        // Ask what kind of synchronization mode the user wants
        _logger.Info("No synchronization option for this project yet, asking the user...");
        var compositeDisposable = new CompositeDisposable();

        try
        {
                // Only the Id values matter to the logic below, since the choice is matched on
                // them; Text, Message and Icon affect display only.
                var pickerOptions = new ObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>
                {
                    // Online mode
                    new ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption
                    {
                        Id = "onlineModeId",
                        Text = Resources.i18n.Strings.ProjectSynchronizationModeOnlineModeOptionTitle,
                        Message = Resources.i18n.Strings.ProjectSynchronizationModeOnlineModeOptionMessage,
                        Icon = MaterialIconsHelper.FromCode("settings_input_antenna")
                    },

                    // Offline mode
                    new ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption
                    {
                        Id = "offlineModeId",
                        Text = Resources.i18n.Strings.ProjectSynchronizationModeOfflineModeOptionTitle,
                        Message = Resources.i18n.Strings.ProjectSynchronizationModeOfflineModeOptionMessage,
                        Icon = MaterialIconsHelper.FromCode("portable_wifi_off")
                    }
                };

                var modePicker = _projectSynchronizationModeOptionnPickerViewModelFactory(
                    new ReadOnlyObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>(pickerOptions),
                    ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModePickerOptions.From(
                        Resources.i18n.Strings.ProjectSynchronizationModePickerTitle
                    )
                );

                // The task subscribes to the first action before the modal is presented, so an
                // action raised while PresentModalAsync is still running is captured rather than
                // missed.
                var pickerResultTask = modePicker.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(modePicker);

                var pickerResult = await pickerResultTask;

                // Waiting for IsShown to turn false keeps the second modal, or the return to the
                // caller, from happening while this picker is still on screen.
                await modePicker.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync();

                // Any action other than Set, such as a dismissal, aborts the whole flow and no
                // options are returned.
                if (pickerResult.Action != DataInputResultAction.Set)
                {
                    throw new OperationCanceledException();
                }

                SynchronizationOptions options;

                // Only the exact "onlineModeId" leads to the online branch; any other chosen Id
                // falls through to offline mode.
                if (pickerResult.Value.Id == "onlineModeId")
                {
                    _eventTracker.UserEvent("Online mode picked");

                    // Ask if they want to synchronize the default language
                    var projectResourceSynchronizationPickerOptions = new ObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>
                    {
                        // Online mode with only default language
                        new ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption
                        {
                            Id = "onlineModeBaseAssetOptionId",
                            Text = Resources.i18n.Strings.ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionTitle,
                            Message = Resources.i18n.Strings.ProjectSynchronizationOnlineModeOptionsDownloadBaseResourcesOptionMessage,
                            Icon = MaterialIconsHelper.FromCode("cloud_download")
                        },

                        // Online mode with no asset preview
                        new ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption
                        {
                            Id = "onlineModeNoAssetOptionId",
                            Text = Resources.i18n.Strings.ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionTitle,
                            Message = Resources.i18n.Strings.ProjectSynchronizationOnlineModeOptionsDownloadNoResourceOptionMessage,
                            Icon = MaterialIconsHelper.FromCode("cloud_off")
                        }
                    };

                    // Same factory as the first picker, reused with the download options and their
                    // own title.
                    var projectResourceSynchronizationPicker = _projectSynchronizationModeOptionnPickerViewModelFactory(
                        new ReadOnlyObservableCollection<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>(projectResourceSynchronizationPickerOptions),
                        ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModePickerOptions.From(
                            Resources.i18n.Strings.ProjectSynchronizationOnlineModeOptionsPickerTitle
                        )
                    );

                    await _navigationService.PresentModalAsync(projectResourceSynchronizationPicker);
                    
                    var projectResourcePickerResult = await projectResourceSynchronizationPicker.ActionObservable.FirstAsync().ToTask();

                    // As with the first picker, the flow continues only after this one has closed.
                    await projectResourceSynchronizationPicker.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstAsync();
                    
                    if (projectResourcePickerResult.Action != DataInputResultAction.Set)
                    {
                        throw new OperationCanceledException();
                    }

                    ProjectSynchronizationMode mode;
                    // Mapping example: online then the base-resources option gives
                    // BasicOnlineMode, while online then any other option, including the
                    // no-resource one, gives FullOnlineMode.
                    if (projectResourcePickerResult.Value.Id == "onlineModeBaseAssetOptionId")
                    {
                        _eventTracker.UserEvent("Online mode with basic resource download picked");
                        mode = ProjectSynchronizationMode.BasicOnlineMode;
                    }
                    else
                    {
                        _eventTracker.UserEvent("Online mode with no resource download picked");
                        mode = ProjectSynchronizationMode.FullOnlineMode;
                    }

                    options = new SynchronizationOptions
                    {
                        SynchronizationMode = mode
                    };
                }
                else
                {
                    _eventTracker.UserEvent("Offline mode picked");

                    options = new SynchronizationOptions
                    {
                        SynchronizationMode = ProjectSynchronizationMode.OfflineMode
                    };
                }

                // The chosen options are only returned; nothing in this method stores them.
                return options;
            }
        finally
        {
            // Runs on the normal return and on both cancellation paths alike.
            compositeDisposable.Dispose();
        }
    }
}
