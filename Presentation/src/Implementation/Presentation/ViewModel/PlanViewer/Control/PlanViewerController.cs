/*
 * Drives the plan viewer's interactive flows for adding locations and items, moving locations,
 * issues and processes, and picking a location on the plan. Each flow starts by placing a session
 * object on the shared PlanViewerControlViewModel through SetSessionOnMainThread; the view model
 * and its delegate then carry the user interaction. Adding an item works as a restartable
 * pipeline: StartAddingItem fills one missing choice (allowed locations, item profile, then
 * location) per pass and calls itself again with richer options. Permission checks narrow every
 * list to the locations where the current user may create the chosen kind of issue or process on
 * the shown drawing. Location picking waits on the view model's selection session and turns its
 * end state into a task result or a cancellation.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Icon;
using Presentation.Implementation.Presentation.ViewModel.Item.Profile;
using Presentation.Resources.i18n;
using Presentation.Extension.Entity.Issue;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Entity.Process;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Item.Profile;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.Control.Tooltip;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Reactive.Threading.Tasks;
using IDisposable = System.IDisposable;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control {
    /// <summary>
    /// Implements IPlanViewerController by holding no state of its own beyond injected services;
    /// every flow reads and writes sessions on _planViewerControlViewModel, so all flows share its
    /// single set of session slots.
    /// </summary>
    public class
        PlanViewerController : IPlanViewerController {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IEventTracker _eventTracker;
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Shared view model that owns the active sessions, the current drawing context and the
        /// delegate that receives placed items; every method here depends on its Drawing.Context
        /// being set.
        /// </summary>
        private readonly PlanViewerControlViewModel _planViewerControlViewModel;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly INavigationService _navigationService;
        private readonly IDrawingService _drawingService;
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;
        /// <summary>
        /// Builds the profile picker from an observable of option lists plus picker options;
        /// SelectItemProfileAsync feeds it a live snapshot stream of the filtered profiles.
        /// </summary>
        private readonly Func<IObservable<IEnumerable<BaseItemProfileOptionViewModel>>,
                ItemProfilePickerViewModel.PickerOptions?, ItemProfilePickerViewModel>
            _itemProfilePickerViewModelFactory;

        /// <summary>
        /// Builds the tooltip shown beside a placement or location-selection session, carrying the
        /// profile's icon and titles and optional callbacks to change profile or location.
        /// </summary>
        private readonly Func<ChangeItemProfileAndLocationTootipViewModel.Options?,
                ChangeItemProfileAndLocationTootipViewModel>
            _changeItemProfileAndLocationTootipViewModelFactory;

        /// <summary>
        /// Every dependency is checked with AssertNotNull before any field is assigned, so a
        /// missing registration fails at construction rather than during a user flow.
        /// </summary>
        public PlanViewerController(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            PlanViewerControlViewModel planViewerControlViewModel,
            IPermissionContextHelper permissionContextHelper,
            ILocationPermissionService locationPermissionService,
            INavigationService navigationService,
            IDrawingService drawingService,
            IIssueService issueService,
            IProcessService processService,
            IFontBasedIconFactory fontBasedIconFactory,
            Func<IObservable<IEnumerable<BaseItemProfileOptionViewModel>>,
                ItemProfilePickerViewModel.PickerOptions?, ItemProfilePickerViewModel> itemProfilePickerViewModelFactory,
            Func<ChangeItemProfileAndLocationTootipViewModel.Options?,
                ChangeItemProfileAndLocationTootipViewModel> changeItemProfileAndLocationTootipViewModelFactory) {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            planViewerControlViewModel.AssertNotNull(nameof(planViewerControlViewModel));
            eventTracker.AssertNotNull(nameof(eventTracker));
            errorTracker.AssertNotNull(nameof(errorTracker));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            navigationService.AssertNotNull(nameof(navigationService));
            drawingService.AssertNotNull(nameof(drawingService));
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            itemProfilePickerViewModelFactory.AssertNotNull(nameof(itemProfilePickerViewModelFactory));
            changeItemProfileAndLocationTootipViewModelFactory.AssertNotNull(nameof(changeItemProfileAndLocationTootipViewModelFactory));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
            _planViewerControlViewModel = planViewerControlViewModel;
            _permissionContextHelper = permissionContextHelper;
            _locationPermissionService = locationPermissionService;
            _navigationService = navigationService;
            _drawingService = drawingService;
            _issueService = issueService;
            _processService = processService;
            _fontBasedIconFactory = fontBasedIconFactory;
            _itemProfilePickerViewModelFactory = itemProfilePickerViewModelFactory;
            _changeItemProfileAndLocationTootipViewModelFactory = changeItemProfileAndLocationTootipViewModelFactory;
        }

        /// <summary>
        /// Public entry point for picking a location on the plan; it passes no tooltip, and a null
        /// id list is forwarded unchanged to the selection session. Cancellation surfaces as a
        /// TaskCanceledException from the returned task.
        /// </summary>
        public Task<PlanViewerLocationViewModel> SelectLocationAsync(
            IEnumerable<string> locationIds = null) {
            return SelectLocationAsync(locationIds, null);
        }

        /// <summary>
        /// Starts an empty placement session on the current drawing; the lambda gives each new
        /// location a temporary id of the form "tempLocation" plus a random number from 0 to 999.
        /// </summary>
        public void StartAddingLocation() {
            _eventTracker.UserEvent("Add new location");
            _planViewerControlViewModel.SetSessionOnMainThread(x => x.AddLocationSession,
                new LocationPlacementSession(() => $"tempLocation{new Random().Next(0, 1000)}",
                    _planViewerControlViewModel.Drawing.Context.Drawing) {State = ItemEditingState.InProgress});
        }

        /// <summary>
        /// Runs on a background task so the caller never waits; each pass resolves one missing
        /// choice and then calls itself with a rebuilt options object. A full trace: no profile and
        /// no location leads to the profile picker, then a second pass asks for a location, then a
        /// third pass builds the placement session.
        /// </summary>
        public void StartAddingItem(
            IPlanViewerItemCreationOptions options) {
            Task.Run(async () => {
                try {
                    // Subcategory stays fixed across every restart because the builder copies it
                    // and offers no way to change it.
                    var subcategory = options.Subcategory;

                    IEnumerable<ILocation> allowedLocations = options.AllowedLocations;

                    // A selected location without an explicit list is treated as the only allowed
                    // one; options are not rebuilt here, so AllowedLocations on options may still
                    // be null on this pass.
                    if (allowedLocations == null && options.SelectedLocation != null) {
                        _logger.Debug(
                            "No allowed locations were provided, but a select location was. Considering the provided selected locations as being the only allowed location");
                        allowedLocations = new[] {options.SelectedLocation};
                    } else if (allowedLocations == null) {
                        _logger.Debug(
                            "Allowed location aren't provided, so we may consider all the location from the current drawing");

                        // With neither list nor selection given, the allowed set becomes every
                        // location of the drawing shown, taken from the first snapshot that
                        // ObserveLocations emits.
                        IDrawing drawing = _planViewerControlViewModel.Drawing.Context.Drawing;
                        IEnumerable<IDrawingLocationAggregate> locations =
                            await _drawingService.ObserveLocations(drawing).FirstAsync();

                        allowedLocations = locations.Select(agg => agg.Location).ToList();

                        // When a profile is already chosen, locations where the user may not
                        // create that profile are dropped, so the location picker never offers an
                        // unusable spot.
                        if (options.SelectedItemProfile != null) {
                            allowedLocations =
                                await FilterLocationsUserCanAddToAsync(allowedLocations, options.SelectedItemProfile);
                        }

                        // Options are rebuilt so the computed list travels with any later restart
                        // instead of being recomputed.
                        options = new PlanViewerItemCreationOptionsBuilder(options)
                            .WithAllowedLocations(allowedLocations)
                            .Build();
                    }

                    // An empty list ends the flow before any session is cancelled, so whatever the
                    // user was doing on the plan stays active.
                    if (!allowedLocations.Any()) {
                        _logger.Warn($"No location available");
                        return;
                    }

                    // The selected location must be in the allowed list, compared by Id; otherwise
                    // the flow logs an error and stops without starting a session.
                    if (options.SelectedLocation != null &&
                        !allowedLocations.Any(l => l.Id == options.SelectedLocation.Id)) {
                        _logger.Error($"The selected location is not part of the allowed location list");
                        return;
                    }

                    // Clears any running session before presenting a picker or a new session;
                    // because each restart pass reaches this line again, leftovers from the
                    // previous pass are also cleared.
                    await _planViewerControlViewModel.CancellAllSessionsAsync();

                    // First missing piece is the profile; the picker returns the profile together
                    // with the allowed locations where that profile may be created, which replace
                    // the current list on restart.
                    if (options.SelectedItemProfile == null) {
                        (IItemProfile itemProfile, IEnumerable<ILocation> locations) = await SelectItemProfileAsync(
                            subcategory,
                            allowedLocations, options.SkipItemProfileSelectionIfOnlyOne);

                        // A null profile means the picker was dismissed or returned no selection,
                        // so the flow ends quietly.
                        if (itemProfile != null) {
                            StartAddingItem(new PlanViewerItemCreationOptionsBuilder(options)
                                .WithSelectedProfile(itemProfile)
                                .WithAllowedLocations(locations)
                                .Build());
                        }
                    } else if (options.SelectedLocation == null) {
                        // Narrows the list to locations accepting the chosen profile before asking
                        // for a location, using the list carried in options.
                        if (options.SelectedItemProfile != null) {
                            allowedLocations =
                                await FilterLocationsUserCanAddToAsync(options.AllowedLocations,
                                    options.SelectedItemProfile);

                            options = new PlanViewerItemCreationOptionsBuilder(options)
                                .WithAllowedLocations(allowedLocations)
                                .Build();
                        }

                        // Shows the location selection session; a cancelled selection throws
                        // TaskCanceledException, which the OperationCanceledException handler
                        // below swallows.
                        ILocation location = await SelectLocationAsync(options);

                        // A null location ends the flow; otherwise the next pass has both profile
                        // and location and reaches the session-building branch.
                        if (location != null) {
                            StartAddingItem(new PlanViewerItemCreationOptionsBuilder(options)
                                .WithSelectedLocation(location)
                                .Build());
                        }
                    } else if (options.SelectedItemProfile != null) {
                        // Profile and location are both known here, so the concrete profile type
                        // decides which session class and template supply positioning, draft
                        // colour and icon.
                        BaseItemPlaceAndAddSession itemPlaceAndAddSession;

                        switch (options.SelectedItemProfile) {
                            // Issue sessions read CustomPositioning from the issue template
                            // fetched for the profile, and colour and icon from the profile
                            // aggregate; the id is "tempIssue" plus a random number from 0 to 999.
                            case IssueItemProfile issueItemProfile:
                                IIssueTemplate template =
                                    await _issueService.GetTemplateForProfileAsync(issueItemProfile.IssueProfile);

                                itemPlaceAndAddSession =
                                    new IssuePlaceAndAddSession(
                                        $"tempIssue{new Random().Next(0, 1000)}",
                                        options.SelectedLocation,
                                        issueItemProfile) {
                                        CustomPositioning = template.IssueDisplayTemplate.CustomPositioning,
                                        ItemDraftStatusColor =
                                            issueItemProfile.IssueProfileAggregate.IssueDraftStatusColor,
                                        ItemTemplateIcon =
                                            _fontBasedIconFactory.FromCode(issueItemProfile.IssueProfileAggregate
                                                .IssueTemplateIcon),
                                        State = ItemEditingState.InProgress
                                    };

                                break;

                            // Same shape as the issue case, with the process template deciding
                            // CustomPositioning and the aggregate's draft virtual status colour
                            // used for the item.
                            case ProcessItemProfile processItemProfile:
                                IProcessTemplate processTemplate =
                                    await _processService.GetTemplateForProfileAsync(
                                        processItemProfile.ProcessProfile);

                                itemPlaceAndAddSession =
                                    new ProcessPlaceAndAddSession(
                                        $"tempProcess{new Random().Next(0, 1000)}",
                                        options.SelectedLocation,
                                        processItemProfile) {
                                        CustomPositioning = processTemplate.ProcessDisplayTemplate.CustomPositioning,
                                        ItemDraftStatusColor =
                                            processItemProfile.ProcessProfileAggregate.ProcessDraftVirtualStatusColor,
                                        ItemTemplateIcon =
                                            _fontBasedIconFactory.FromCode(processItemProfile.ProcessProfileAggregate
                                                .ProcessTemplateIcon),
                                        State = ItemEditingState.InProgress
                                    };

                                break;

                            default:
                                // Any other profile type raises an exception that the general
                                // handler below passes to the error tracker.
                                throw new NotSupportedException();
                        }

                        // Templates with custom positioning let the user place the item on the
                        // plan, with a tooltip offering optional ways back into the flow.
                        if (itemPlaceAndAddSession.CustomPositioning) {
                            itemPlaceAndAddSession.State = ItemEditingState.InProgress;
                            // The change-profile callback restarts with allowed locations, profile
                            // and location cleared and the single-profile shortcut off, so the
                            // picker always appears. The change-location callback keeps the
                            // profile but clears both location values and turns off the
                            // single-location shortcut; on restart the list is rebuilt from the
                            // drawing and filtered by that profile. A null callback hides that
                            // option.
                            ChangeItemProfileAndLocationTootipViewModel
                                tooltip =
                                    _changeItemProfileAndLocationTootipViewModelFactory(
                                        ChangeItemProfileAndLocationTootipViewModel.Options
                                            .From(
                                                options.SelectedItemProfile.ItemTemplateIcon,
                                                options.SelectedItemProfile.ItemTemplateTitle,
                                                options.SelectedItemProfile.ItemProfileTitle,
                                                options.AllowChangingSelectedProfile
                                                    ? _ => StartAddingItem(
                                                        new PlanViewerItemCreationOptionsBuilder(options)
                                                            .WithAllowedLocations(null)
                                                            .WithSelectedProfile(null)
                                                            .WithSelectedLocation(null)
                                                            .WithSkipItemProfileSelectionIfOnlyOne(false)
                                                            .Build())
                                                    : (Action<
                                                        ChangeItemProfileAndLocationTootipViewModel>
                                                        )null,
                                                options.AllowChangingSelectedLocation
                                                    ? _ => StartAddingItem(
                                                        new PlanViewerItemCreationOptionsBuilder(options)
                                                            .WithAllowedLocations(null)
                                                            .WithSelectedLocation(null)
                                                            .WithSkipLocationSelectionIfOnlyOne(false)
                                                            .Build())
                                                    : (Action<
                                                        ChangeItemProfileAndLocationTootipViewModel>
                                                        )null));

                            _planViewerControlViewModel.SetSessionOnMainThread(x => x.PlaceAndAddItemSession,
                                itemPlaceAndAddSession, tooltip);
                        } else {
                            // Without custom positioning the item takes its location's
                            // coordinates, is marked Confirmed and goes straight to the delegate's
                            // OnItemPlaced, so the user never places it by hand.
                            itemPlaceAndAddSession.Coordinates = options.SelectedLocation.Coordinates;
                            itemPlaceAndAddSession.State = ItemEditingState.Confirmed;
                            _planViewerControlViewModel.PlanViewerControlDelegate.OnItemPlaced(
                                itemPlaceAndAddSession);
                        }
                    }
                } catch (OperationCanceledException) {
                } catch (Exception ex) {
                    // Any other failure in the pipeline, including the unsupported profile case,
                    // is reported here because nothing awaits the background task.
                    _errorTracker.NotifyAndTrackError(ex);
                }
            });
        }

        /// <summary>
        /// Starts moving a location with no precondition check; the move session carries the
        /// location and begins in progress.
        /// </summary>
        public void StartMovingLocation(ILocation location) {
            _eventTracker.UserEvent($"Moving location {location.ToLogString()}");
            _planViewerControlViewModel.SetSessionOnMainThread(x => x.MoveLocationSession,
                new LocationMoveSession(location) {State = ItemEditingState.InProgress});
        }

        /// <summary>
        /// Only issues whose display template allows custom positioning can be moved; others are
        /// logged and ignored.
        /// </summary>
        public void StartMovingIssue(IIssue issue) {
            if (issue is null || !issue.IssueTemplate.IssueDisplayTemplate.CustomPositioning) {
                _logger.Warn($"Cannot move issue {issue.ToLogString()}");
                return;
            }

            _eventTracker.UserEvent($"Moving issue {issue.ToLogString()}");
            _planViewerControlViewModel.SetSessionOnMainThread(x => x.MoveItemSession,
                new IssueMoveSession(issue) {State = ItemEditingState.InProgress});
        }

        /// <summary>
        /// Same rule as for issues: a process moves only if its display template allows custom
        /// positioning.
        /// </summary>
        public void StartMovingProcess(IProcess process) {
            if (process is null || !process.ProcessTemplate.ProcessDisplayTemplate.CustomPositioning) {
                _logger.Warn($"Cannot move process {process.ToLogString()}");
                return;
            }

            _eventTracker.UserEvent($"Moving process {process.ToLogString()}");
            _planViewerControlViewModel.SetSessionOnMainThread(x => x.MoveItemSession,
                new ProcessMoveSession(process) {State = ItemEditingState.InProgress});
        }

        /// <summary>
        /// Takes the user's current global permission context and narrows it to the drawing shown;
        /// callers narrow it further with a location before asking for a permission predicate.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext() {
            return _permissionContextHelper.CaptureContext()
                .With(_planViewerControlViewModel.Drawing.Context.Drawing);
        }

        /// <summary>
        /// Pairs a profile with the allowed locations where the current user may create it; the
        /// filter functions in SelectItemProfileAsync return one per profile.
        /// </summary>
        private readonly struct ProfileLocationWrapper<TProfile> {
            public ProfileLocationWrapper(TProfile profile, IEnumerable<ILocation> locations) {
                Profile = profile;
                Locations = locations;
            }

            public TProfile Profile { get; }
            public IEnumerable<ILocation> Locations { get; }
        }

        /// <summary>
        /// Builds the option list for a subcategory, keeps only profiles creatable in at least one
        /// allowed location, then either auto-picks a lone option or shows the picker. It returns
        /// the chosen profile and its permitted locations, or two nulls when nothing was set.
        /// </summary>
        private async Task<(IItemProfile itemProfile, IEnumerable<ILocation> locations)> SelectItemProfileAsync(
            ISubcategory subcategory,
            IEnumerable<ILocation> allowedLocations, bool skipItemProfileSelectionIfOnlyOne) {
            using var disposeBag = new CompositeDisposable();

            // SourceList holds the option view models; the picker later observes it through
            // Connect().ToCollection().
            SourceList<BaseItemProfileOptionViewModel> itemProfileViewModels =
                new SourceList<BaseItemProfileOptionViewModel>();

            // Stays null for subcategories that are neither issue nor process, which also blocks
            // the single-option shortcut below.
            var permissionFilter =
                (Func<IItemProfile, ProfileLocationWrapper<IItemProfile>>)null;

            // For each allowed location a permission predicate stream is built; CombineLatest
            // waits until every location has produced one and gives a list of (location,
            // predicate) pairs, and FirstAsync keeps that first combined snapshot.
            if (subcategory.SubcategoryType == SubcategoryType.Issue) {
                IEnumerable<IIssueProfileAggregate> issueProfilesAggregates =
                    await _issueService.GetCreatableIssueProfilesAggregateAsync(subcategory);

                permissionFilter =
                    await allowedLocations.Select(l =>
                            {
                                var permissionContext = CapturePermissionContext().With(l);

                                return _locationPermissionService
                                    .ActionOptionFilter<global::Business.Contract.Model.Issue.IIssueProfile>(
                                        LocationPermissionAction.CreateIssue, permissionContext)
                                    .Select(p => (l, p));
                            }
                        )
                        .CombineLatest()
                        .Select(predicates =>
                            (Func<IItemProfile, ProfileLocationWrapper<IItemProfile>>) (
                                profile => {
                                    var locations = new List<ILocation>();

                                    var issueItemProfile = profile as IIssueItemProfile;

                                    foreach ((ILocation l, Func<IIssueProfile, bool> predicate) in predicates) {
                                        if (predicate(issueItemProfile.IssueProfile)) {
                                            locations.Add(l);
                                        }
                                    }

                                    return new ProfileLocationWrapper<IItemProfile>(issueItemProfile, locations);
                                })
                        )
                        .FirstAsync();


                // Edit applies the additions as one batch; a profile whose filter returns no
                // location is never offered.
                itemProfileViewModels.Edit(l => {
                    IEnumerable<IssueItemProfile> profiles = issueProfilesAggregates
                        .Select(agg => new IssueItemProfile(subcategory, agg,
                            _fontBasedIconFactory))
                        .Where(itemProfile =>
                            permissionFilter(itemProfile).Locations
                                .Any()); // This is the first round of filtering that remove all itemprofile no accessible by any location

                    l.Add(profiles
                        .Select(itemProfile =>
                            new IssueProfileOptionViewModel(itemProfile, itemProfile.IssueProfileAggregate)));
                });
            } else if (subcategory.SubcategoryType == SubcategoryType.Process) {
                // Mirrors the issue branch with process profiles and the CreateProcess permission
                // action.
                IEnumerable<IProcessProfileAggregate> processProfilesAggregates =
                    await _processService.GetCreatableProcessProfilesAggreagteAsync(subcategory);

                permissionFilter =
                    await allowedLocations.Select(l =>
                            {
                                var permissionContext = CapturePermissionContext().With(l);

                                return _locationPermissionService
                                    .ActionOptionFilter<global::Business.Contract.Model.Process.IProcessProfile>(
                                        LocationPermissionAction.CreateProcess, permissionContext)
                                    .Select(p => (l, p));
                            }
                        )
                        .CombineLatest()
                        .Select(predicates =>
                            (Func<IItemProfile, ProfileLocationWrapper<IItemProfile>>) (
                                profile => {
                                    var locations = new List<ILocation>();

                                    var processItemProfile = profile as IProcessItemProfile;

                                    foreach ((ILocation l, Func<IProcessProfile, bool> predicate) in predicates) {
                                        if (predicate(processItemProfile.ProcessProfile)) {
                                            locations.Add(l);
                                        }
                                    }

                                    return new ProfileLocationWrapper<IItemProfile>(processItemProfile, locations);
                                })
                        )
                        .FirstAsync();


                // Same first round of filtering as for issues, producing process option view
                // models.
                itemProfileViewModels.Edit(l => {
                    IEnumerable<ProcessItemProfile> profiles = processProfilesAggregates
                        .Select(agg =>
                            new ProcessItemProfile(subcategory, agg, _fontBasedIconFactory))
                        .Where(itemProfile =>
                            permissionFilter(itemProfile).Locations
                                .Any()); // This is the first round of filtering that remove all itemprofile no accessible by any location

                    l.Add(profiles
                        .Select(itemProfile =>
                            new ProcessProfileOptionViewModel(itemProfile, itemProfile.ProcessProfileAggregate)));
                });
            }

            // With the shortcut on and exactly one option left, the picker is skipped and that
            // profile's permitted locations are returned directly.
            if (skipItemProfileSelectionIfOnlyOne && permissionFilter != null &&
                itemProfileViewModels.Count == 1) {
                IItemProfile itemProfile = itemProfileViewModels.Items.First().ItemProfile;
                ProfileLocationWrapper<IItemProfile> productProfile =
                    permissionFilter(itemProfile);

                return (itemProfile, productProfile.Locations);
            } else {
                IObservable<IEnumerable<BaseItemProfileOptionViewModel>> itemProfileObs =
                    itemProfileViewModels
                        .Connect()
                        .ToCollection();

                ItemProfilePickerViewModel itemProfilePicker =
                    _itemProfilePickerViewModelFactory(itemProfileObs,
                        ItemProfilePickerViewModel.PickerOptions.From(true,
                            Strings.ItemProfilePickerTitle));

                // The result task subscribes to ActionObservable before the modal is presented, so
                // an answer given while presenting is not missed.
                Task<DataInputResult<BaseItemProfileOptionViewModel>> selectedItemProfileTask =
                    itemProfilePicker.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(itemProfilePicker);

                DataInputResult<BaseItemProfileOptionViewModel> itemProfileResult =
                    await selectedItemProfileTask;

                // Any action other than Set, such as a dismissal, yields two nulls, which
                // StartAddingItem treats as the end of the flow.
                if (itemProfileResult.Action != DataInputResultAction.Set) {
                    return (null, null);
                } else {
                    IItemProfile itemProfile = itemProfileResult.Value.ItemProfile;

                    permissionFilter(itemProfile);

                    // The returned locations are those the filter computed for the chosen profile,
                    // so the next pass only offers locations that accept it.
                    ProfileLocationWrapper<IItemProfile> productProfile = permissionFilter(itemProfile);

                    return (itemProfile, productProfile.Locations);
                }
            }
        }

        /// <summary>
        /// Resolves a location for an item whose profile is already chosen, either directly when
        /// only one is allowed or by a selection session on the plan.
        /// </summary>
        private async Task<ILocation> SelectLocationAsync(
            IPlanViewerItemCreationOptions options) {
            // Materialised once so the count check and the id list read the same sequence.
            List<ILocation> allowedLocations = options.AllowedLocations.ToList();

            // With the shortcut on and a single allowed location no session is shown and that
            // location is returned at once.
            if (options.SkipLocationSelectionIfOnlyOne && allowedLocations.Count == 1) {
                return allowedLocations.FirstOrDefault();
            } else {
                // The tooltip shows the chosen profile's icon and titles; only a change-profile
                // callback is offered, because the active session is itself the way to change
                // location.
                ChangeItemProfileAndLocationTootipViewModel
                    tooltip =
                        _changeItemProfileAndLocationTootipViewModelFactory(
                            ChangeItemProfileAndLocationTootipViewModel.Options
                                .From(
                                    options.SelectedItemProfile.ItemTemplateIcon,
                                    options.SelectedItemProfile.ItemTemplateTitle,
                                    options.SelectedItemProfile.ItemProfileTitle,
                                    options.AllowChangingSelectedProfile
                                        ? _ => StartAddingItem(new PlanViewerItemCreationOptionsBuilder(options)
                                            .WithAllowedLocations(null)
                                            .WithSelectedProfile(null)
                                            .WithSelectedLocation(null)
                                            .WithSkipItemProfileSelectionIfOnlyOne(false)
                                            .Build())
                                        : (Action<
                                            ChangeItemProfileAndLocationTootipViewModel>
                                            )null,
                                    null));

                PlanViewerLocationViewModel locationToSelect = await SelectLocationAsync(
                    allowedLocations.Select(l => l.Id),
                    tooltip);

                // Null when the selection had no view model or its context carried no location.
                return locationToSelect?.Context.Location;
            }
        }

        /// <summary>
        /// Opens a location selection session limited to the given ids and completes when that
        /// session ends. The task throws TaskCanceledException when the session was removed or
        /// ended Cancelled; any other end state returns the selected location view model.
        /// </summary>
        private Task<PlanViewerLocationViewModel> SelectLocationAsync(IEnumerable<string> locationIds = null,
            BaseTootipViewModel sessionTootipViewModel = null) {
            if (locationIds == null) {
                _logger.Info($"Select Location on planViewer");
            } else {
                _logger.Info($"Select Location on planViewer, among following locations [{string.Join(",", locationIds)}]");
            }

            // The session replaces whatever selection session was active and carries the optional
            // tooltip into the view.
            _planViewerControlViewModel.SetSessionOnMainThread(x => x.SelectLocationSession,
                new LocationSelectionSession(locationIds) {State = ItemSelectionState.InProgress},
                sessionTootipViewModel);

            // Watches both the session slot and its State, waits for the first change that leaves
            // InProgress or clears the slot, and handles it once on the main thread.
            return _planViewerControlViewModel
                .WhenAnyValue(x => x.SelectLocationSession,
                    x => x.SelectLocationSession.State,
                    (session, state) => new {session, state})
                .Where(x => x.session == null ||
                            x.state != ItemSelectionState.InProgress) // block until result is returned
                .Take(1)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(x => {
                    // A cleared slot counts as cancellation as well, so closing the session by any
                    // means ends the wait.
                    if (x.session == null ||
                        x.state ==
                        ItemSelectionState.Cancelled) {
                        _eventTracker.UserEvent("Location selection canceled");
                        throw new TaskCanceledException();
                    }

                    PlanViewerLocationViewModel result = x.session.Selection;

                    _eventTracker.UserEvent($"Location selected: {result?.Context.Location?.Id}");
                    // The session is cleared after a successful selection so the plan leaves
                    // selection mode; the result was read from it before this point.
                    _planViewerControlViewModel.SetSessionOnMainThread(vm => vm.SelectLocationSession, null);

                    return result;
                })
                .ToTask();
        }

        /// <summary>
        /// Checks each location in turn against a fresh permission context narrowed to that
        /// location, taking the first predicate the permission service emits.
        /// </summary>
        private async Task<IEnumerable<ILocation>> FilterLocationsUserCanAddToAsync(
            IEnumerable<ILocation> locations, IItemProfile itemProfile) {
            List<ILocation> permittedLocations = new List<ILocation>();

            foreach (ILocation l in locations) {
                IConfigurableGlobalPermissionContext permissionContext = CapturePermissionContext().With(l);

                bool isPermitted = false;

                // Issue profiles are tested with the CreateIssue action and process profiles with
                // CreateProcess; any other profile type leaves isPermitted false, so its locations
                // are all excluded.
                if (itemProfile is IIssueItemProfile issueItemProfile) {
                    Func<global::Business.Contract.Model.Issue.IIssueProfile, bool> predicate =
                        await _locationPermissionService
                            .ActionOptionFilter<global::Business.Contract.Model.Issue.IIssueProfile>(
                                LocationPermissionAction.CreateIssue, permissionContext)
                            .FirstAsync();

                    isPermitted = predicate(issueItemProfile.IssueProfile);
                } else if (itemProfile is IProcessItemProfile processItemProfile) {
                    Func<global::Business.Contract.Model.Process.IProcessProfile, bool> predicate =
                        await _locationPermissionService
                            .ActionOptionFilter<global::Business.Contract.Model.Process.IProcessProfile>(
                                LocationPermissionAction.CreateProcess,
                                permissionContext)
                            .FirstAsync();

                    isPermitted = predicate(processItemProfile.ProcessProfile);
                }

                if (isPermitted) {
                    permittedLocations.Add(l);
                }
            }

            // Keeps the input order; an empty input gives an empty list.
            return permittedLocations;
        }

        /// <summary>
        /// Copies every field of an existing options object so a restart can change a few values
        /// and keep the rest; the With methods mutate this builder and return it for chaining.
        /// </summary>
        private class PlanViewerItemCreationOptionsBuilder {
            private readonly ISubcategory _subcategory;
            private IEnumerable<ILocation> _allowedLocations;
            private IItemProfile _selectedItemProfile;
            private ILocation _selectedLocation;
            private bool _skipItemProfileSelectionIfOnlyOne;
            private bool _skipLocationSelectionIfOnlyOne;
            private bool _allowChangingSelectedProfile;
            private bool _allowChangingSelectedLocation;

            /// <summary>
            /// The source options object is only read, so a caller's options stay unchanged while
            /// the builder is edited.
            /// </summary>
            public PlanViewerItemCreationOptionsBuilder(IPlanViewerItemCreationOptions options) {
                this._subcategory = options.Subcategory;
                this._allowedLocations = options.AllowedLocations;
                this._selectedItemProfile = options.SelectedItemProfile;
                this._selectedLocation = options.SelectedLocation;
                this._skipItemProfileSelectionIfOnlyOne = options.SkipItemProfileSelectionIfOnlyOne;
                this._skipLocationSelectionIfOnlyOne = options.SkipLocationSelectionIfOnlyOne;
                this._allowChangingSelectedProfile = options.AllowChangingSelectedProfile;
                this._allowChangingSelectedLocation = options.AllowChangingSelectedLocation;
            }

            internal PlanViewerItemCreationOptionsBuilder WithAllowedLocations(
                IEnumerable<ILocation> allowedLocations) {
                this._allowedLocations = allowedLocations;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithSelectedProfile(IItemProfile selectedProfile) {
                this._selectedItemProfile = selectedProfile;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithSelectedLocation(ILocation selectedLocation) {
                this._selectedLocation = selectedLocation;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithSkipItemProfileSelectionIfOnlyOne(
                bool skipItemProfileSelectionIfOnlyOne) {
                this._skipItemProfileSelectionIfOnlyOne = skipItemProfileSelectionIfOnlyOne;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithSkipLocationSelectionIfOnlyOne(
                bool skipLocationSelectionIfOnlyOne) {
                this._skipLocationSelectionIfOnlyOne = skipLocationSelectionIfOnlyOne;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithAllowChangingSelectedProfile(
                bool allowChangingSelectedProfile) {
                this._allowChangingSelectedProfile = allowChangingSelectedProfile;
                return this;
            }

            internal PlanViewerItemCreationOptionsBuilder WithAllowChangingSelectedLocation(
                bool allowChangingSelectedLocation) {
                this._allowChangingSelectedLocation = allowChangingSelectedLocation;
                return this;
            }

            /// <summary>
            /// Passes the eight current values to PlanViewerItemCreationOptions.From; a null set by
            /// a With method, such as WithAllowedLocations(null), is carried as is and makes the
            /// next pass recompute that choice.
            /// </summary>
            public IPlanViewerItemCreationOptions Build() {
                return PlanViewerItemCreationOptions.From(
                    this._subcategory,
                    this._allowedLocations,
                    this._selectedItemProfile,
                    this._selectedLocation,
                    this._skipItemProfileSelectionIfOnlyOne,
                    this._skipLocationSelectionIfOnlyOne,
                    this._allowChangingSelectedProfile,
                    this._allowChangingSelectedLocation
                );
            }
        }
    }
}
