/*
 * Runs the interactive flow that adds issue or process items to drawing locations. First a modal
 * picker chooses an item profile, then a location picker runs, with or without a custom point.
 * Creation then happens directly through the issue service or through a confirmation modal for
 * processes. The private pickers signal cancellation by throwing TaskCanceledException, which the
 * public add methods catch and turn into a null or empty result. ObserveCanAddItem reports whether
 * any creatable profile passes the location permission filter for the subcategory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Service.Item;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Helper.Permission;
using Presentation.Implementation.Context;
using Presentation.Implementation.Presentation.ViewModel.Process;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Item.Profile;
using Presentation.ViewModel.Picker.Location;
using Presentation.ViewModel.Process.AddEdit;

namespace Presentation.Implementation.Presentation.Service.Item
{
    /// <summary>
    /// Each add operation is a chain of awaited modal steps; the only state shared between calls is
    /// the injected services and factories.
    /// </summary>
    public class ItemService
        : IItemService
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        /// <summary>
        /// Builds the profile picker from the subcategory, a captured permission context and picker
        /// options; PickItemProfileAsync is its only caller.
        /// </summary>
        private readonly Func<ISubcategory, IGlobalPermissionContext, ItemProfilePickerViewModel.PickerOptions?, ItemProfilePickerViewModel>
            _itemProfilePickerViewModelFactory;
        /// <summary>
        /// Builds the picker used when the profile does not use custom positioning, so each
        /// location brings its own stored coordinates.
        /// </summary>
        private readonly Func<IItemProfile, LocationOnDrawingPickerViewModel.PickerOptions?, LocationOnDrawingPickerViewModel>
            _locationOnDrawingPickerViewModelFactory;
        /// <summary>
        /// Builds the picker used for profiles with custom positioning, whose selections may carry
        /// a user-chosen point.
        /// </summary>
        private readonly Func<IItemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions?, LocationAndCoordinatesOnDrawingPickerViewModel>
            _locationAndCoordinatesOnDrawingPickerViewModelFactory;
        /// <summary>
        /// Builds the confirmation modal for process creation; the observer argument is how that
        /// modal hands back the processes it created.
        /// </summary>
        private readonly Func<ISubcategory, IProcessProfile, IEnumerable<ProcessCreationContext>, IObserver<IEnumerable<IProcessContext>>, ConfirmAddingProcessViewModel>
            _confirmAddingProcessViewModelFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// Asserts its dependencies before any field is assigned, so a failed assertion leaves no
        /// partly built service.
        /// </summary>
        public ItemService(
            ILogger logger,
            INavigationService navigationService,
            ILocationPermissionService locationPermissionService,
            IPermissionContextHelper permissionContextHelper,
            IIssueService issueService,
            IProcessService processService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<ISubcategory, IGlobalPermissionContext, ItemProfilePickerViewModel.PickerOptions?, ItemProfilePickerViewModel> itemProfilePickerViewModelFactory,
            Func<IItemProfile, LocationOnDrawingPickerViewModel.PickerOptions?, LocationOnDrawingPickerViewModel> locationOnDrawingPickerViewModelFactory,
            Func<IItemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions?, LocationAndCoordinatesOnDrawingPickerViewModel> locationAndCoordinatesOnDrawingPickerViewModelFactory,
            Func<ISubcategory, IProcessProfile, IEnumerable<ProcessCreationContext>, IObserver<IEnumerable<IProcessContext>>, ConfirmAddingProcessViewModel> confirmAddingProcessViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issueService.AssertNotNull(nameof(issueService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            itemProfilePickerViewModelFactory.AssertNotNull(nameof(itemProfilePickerViewModelFactory));
            locationOnDrawingPickerViewModelFactory.AssertNotNull(nameof(locationOnDrawingPickerViewModelFactory));
            locationAndCoordinatesOnDrawingPickerViewModelFactory.AssertNotNull(nameof(locationAndCoordinatesOnDrawingPickerViewModelFactory));
            confirmAddingProcessViewModelFactory.AssertNotNull(nameof(confirmAddingProcessViewModelFactory));

            this._logger = logger;
            this._navigationService = navigationService;
            this._locationPermissionService = locationPermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._issueService = issueService;
            this._processService = processService;
            this._snackbarMessageService = snackbarMessageService;
            this._snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            this._itemProfilePickerViewModelFactory = itemProfilePickerViewModelFactory;
            this._locationOnDrawingPickerViewModelFactory = locationOnDrawingPickerViewModelFactory;
            this._locationAndCoordinatesOnDrawingPickerViewModelFactory = locationAndCoordinatesOnDrawingPickerViewModelFactory;
            this._confirmAddingProcessViewModelFactory = confirmAddingProcessViewModelFactory;
        }

        #endregion

        #region IItemService Members

        /// <summary>
        /// Picks a profile, then one location, then creates a single item there; returns null when
        /// the user cancels at any picker step or when creation produces no context.
        /// </summary>
        public async Task<IItemContext> AddItemAsync(AddItemOptions options)
        {
            IItemContext result = null;

            try
            {
                var itemProfile = await this.PickItemProfileAsync(options.Subcategory);
                LocationOptionViewModel location = null;
                PointD? coordinates = null;
                // With custom positioning the point comes from the user's selection; otherwise it
                // is taken from the chosen location itself.
                if (itemProfile.CustomPositioning)
                {
                    var item = await this.PickLocationAndCoordinatesAsync(itemProfile);
                    location = item.Location;
                    coordinates = item.Coordinates;
                }
                else
                {
                    location = await this.PickLocationAsync(itemProfile);
                    coordinates = location.Location.Coordinates;
                }

                // A selection without coordinates is treated like a user cancellation, so it ends
                // in the catch below with a null result.
                if (location == null || coordinates == null)
                    throw new TaskCanceledException();

                this._logger.Info($"Chosen location: {location.Location.ToLogString()}");

                // Only reached once profile, location and point are all known; exceptions other
                // than TaskCanceledException thrown here reach the caller.
                result = await this.AddItemAtLocationAndCoordinatesAsync(itemProfile, location, coordinates.Value);
            }
            catch (TaskCanceledException) { };

            // Logs false both for cancellation and for a creation step that returned no context.
            this._logger.Debug($"Item Added: {result != null}");
            return result;
        }

        /// <summary>
        /// Multi-select counterpart of AddItemAsync; every selected location gets one item of the
        /// same profile, and cancellation yields an empty sequence rather than null.
        /// </summary>
        public async Task<IEnumerable<IItemContext>> AddItemsAsync(AddItemOptions options)
        {
            IEnumerable<IItemContext> result;
            try
            {
                var itemProfile = await this.PickItemProfileAsync(options.Subcategory);
                var itemLocationSelections = new List<(LocationOptionViewModel, PointD)>();
                if (itemProfile.CustomPositioning)
                {
                    var items = await this.PickLocationsAndCoordinatesAsync(itemProfile);
                    // A selection without its own point falls back to the location's stored
                    // coordinates, e.g. a selection whose Coordinates is null uses
                    // Location.Location.Coordinates.
                    itemLocationSelections.AddRange(items.Select(s => (s.Location, s.Coordinates ?? s.Location.Location.Coordinates)));
                }
                else
                {
                    var locations = await this.PickLocationsAsync(itemProfile);
                    itemLocationSelections.AddRange(locations.Select(s => (s, s.Location.Coordinates)));
                }

                // Confirming an empty selection is handled the same way as cancelling the picker.
                if (!itemLocationSelections.Any())
                    throw new TaskCanceledException();

                // Joins the chosen locations' log strings with newlines, one line per location.
                this._logger.Info($"Chosen locations: {string.Join('\n', itemLocationSelections.Select(s => s.Item1.Location.ToLogString()))}");

                result = await this.AddItemsAtLocationAndCoordinatesAsync(itemProfile, itemLocationSelections);
            }
            catch (TaskCanceledException) { result = Enumerable.Empty<IItemContext>(); }

            this._logger.Debug($"Item Added: {result?.Any() ?? false}");
            return result;
        }

        /// <summary>
        /// Returns a cold observable; each subscription captures its own permission context and
        /// releases it when the subscription is disposed.
        /// </summary>
        public IObservable<bool> ObserveCanAddItem(
            AddItemOptions options)
        {
            var subcategory = options.Subcategory;
            // A null subcategory short-circuits to a single false below.
            if (subcategory != null)
            {
                return Observable.Create<bool>(obs =>
                    {
                        var disposable = new CompositeDisposable();
                        // The permission context is added to the subscription's disposable, so it
                        // lives exactly as long as the subscriber keeps listening.
                        var permissionContext = this._permissionContextHelper.CaptureContext().WithAnyDrawing().WithAnyLocation()
                            .DisposeWith(disposable);

                        // Only issue and process subcategories get a data source; any other type
                        // yields a subscription that emits nothing.
                        if (subcategory.SubcategoryType == SubcategoryType.Issue)
                        {
                            // CombineLatest pairs the one-shot list of creatable profiles with the
                            // latest permission predicate, so every new predicate re-evaluates the
                            // same list.
                            this._issueService.GetCreatableIssueProfilesAggregateAsync().ToObservable()
                                .CombineLatest(
                                    this._locationPermissionService.ActionOptionFilter<IIssueProfile>(
                                        LocationPermissionAction.CreateIssue, permissionContext))
                                .Subscribe(x =>
                                {
                                    // x is the (aggregates, predicate) tuple produced by
                                    // CombineLatest.
                                    var (aggs, filter) = x;
                                    var filteredAggs = aggs.Where(agg => filter(agg.IssueProfile)).ToList();
                                    // Emits true when at least one profile aggregate passes the
                                    // CreateIssue location permission filter.
                                    obs.OnNext(filteredAggs.Any());
                                })
                                .DisposeWith(disposable);
                        }
                        else if (subcategory.SubcategoryType == SubcategoryType.Process)
                        {
                            // Same pattern as the issue branch, filtered with the CreateProcess
                            // permission action.
                            this._processService.GetCreatableProcessProfilesAggreagteAsync().ToObservable()
                                .CombineLatest(
                                    this._locationPermissionService.ActionOptionFilter<IProcessProfile>(
                                        LocationPermissionAction.CreateProcess, permissionContext))
                                .Subscribe(x =>
                                {
                                    var (aggs, filter) = x;
                                    var filteredAggs = aggs.Where(agg => filter(agg.ProcessProfile)).ToList();
                                    // Emits true when at least one process profile passes the
                                    // filter.
                                    obs.OnNext(filteredAggs.Any());
                                })
                                .DisposeWith(disposable);
                        }

                        return disposable;
                    });
            }

            return Observable.Return(false);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the profile picker modally and returns the chosen profile; any outcome other than
        /// Set throws TaskCanceledException.
        /// </summary>
        private async Task<IItemProfile> PickItemProfileAsync(
            ISubcategory subcategory)
        {
            // The using declaration disposes the permission context when the method exits, after
            // the picker's result has arrived.
            using var disposable = new CompositeDisposable();
            var permissionContext = this._permissionContextHelper.CaptureContext().WithAnyDrawing().WithAnyLocation()
                .DisposeWith(disposable);
            var pickerViewModel = this._itemProfilePickerViewModelFactory(subcategory, permissionContext, ItemProfilePickerViewModel.PickerOptions.From(
                true,
                Strings.ItemProfilePickerTitle));
            // Only the first action emitted by the picker decides the outcome.
            var resultObservable = pickerViewModel.ActionObservable.FirstAsync();
            await this._navigationService.PresentModalAsync(pickerViewModel);
            var result = await resultObservable;

            if (result.Action != DataInputResultAction.Set)
                throw new TaskCanceledException();

            return result.Value.ItemProfile;
        }

        /// <summary>
        /// Single-selection wrapper; an empty result is converted to TaskCanceledException, so
        /// callers always get a non-null location.
        /// </summary>
        private async Task<LocationOptionViewModel> PickLocationAsync(
            IItemProfile itemProfile)
        {
            // These options differ from the multi-location variant only in the fifth argument,
            // false here and true there.
            var location = (await this.PickLocationsAsync(
                    itemProfile,
                    LocationOnDrawingPickerViewModel.PickerOptions.From(null, false, false, true, false, SelectionMode.Single)))
                .FirstOrDefault();

            if (location == null)
                throw new TaskCanceledException();

            return location;
        }

        /// <summary>
        /// Multi-selection variant; passes true as the fifth picker option and returns the
        /// selection as it comes, possibly empty.
        /// </summary>
        private async Task<IEnumerable<LocationOptionViewModel>> PickLocationsAsync(
            IItemProfile itemProfile)
        {
            return (await this.PickLocationsAsync(
                    itemProfile,
                    LocationOnDrawingPickerViewModel.PickerOptions.From(null, false, false, true, true, SelectionMode.Single)));
        }

        /// <summary>
        /// Presents a location picker and waits for it to be dismissed before reading its last
        /// action; a dismissal with no Set action becomes TaskCanceledException.
        /// </summary>
        private async Task<IEnumerable<LocationOptionViewModel>> PickLocationsAsync(
            IItemProfile itemProfile,
            LocationOnDrawingPickerViewModel.PickerOptions pickerOptions)
        {
            this._logger.Info($"Chosen item profile: {itemProfile.ItemProfileTitle}");

            // Holds the subscription that copies picker actions into the subject; it is released
            // when the method returns.
            using var disposable = new CompositeDisposable();

            var locationPickerVM = this._locationOnDrawingPickerViewModelFactory(
                itemProfile,
                pickerOptions);

            // Seeded with Cancel, so if the modal closes without emitting anything the result read
            // after dismissal is Cancel.
            var pickerSubject =
                new BehaviorSubject<DataInputResult<IEnumerable<LocationOptionViewModel>>>(
                    DataInputResult<IEnumerable<LocationOptionViewModel>>.Cancel);
            // Subscribes before the modal is presented, so actions raised while it is shown are
            // all captured; the subject keeps only the latest.
            locationPickerVM.ActionObservable.Subscribe(pickerSubject)
                .DisposeWith(disposable);

            await this._navigationService.PresentModalAsync(locationPickerVM);

            // Completes on the first Dismissed event for this picker, or for a view model whose
            // weak reference has already been collected.
            await this._navigationService.NavigationEvents
                .Where(e => e.NavigationAction == NavigationAction.Dismissed &&
                            (!e.WeakNavigableViewModel.TryGetTarget(out var vm) || vm == locationPickerVM))
                .FirstAsync();

            // Read only after dismissal, so a later action overrides an earlier one; e.g. Set
            // followed by Cancel ends as a cancellation.
            var result = pickerSubject.Value;
            if (result.Action != DataInputResultAction.Set)
                throw new TaskCanceledException();

            return result.Value;
        }

        /// <summary>
        /// Single-selection wrapper over the coordinate picker; an empty selection throws
        /// TaskCanceledException, otherwise the first entry is returned.
        /// </summary>
        private async Task<LocationAndCoordinateSelection> PickLocationAndCoordinatesAsync(
            IItemProfile itemProfile)
        {
            var locationAndCoordinates = await PickLocationAndCoordinatesAsync(
                itemProfile,
                LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions.From(itemProfile, null, false, true, false, SelectionMode.Single));

            if (!locationAndCoordinates.Any())
                throw new TaskCanceledException();

            return locationAndCoordinates.First();
        }

        /// <summary>
        /// Multi-selection variant; passes true as the fifth picker option and returns every
        /// selection unchanged.
        /// </summary>
        private async Task<IEnumerable<LocationAndCoordinateSelection>> PickLocationsAndCoordinatesAsync(
            IItemProfile itemProfile)
        {
            return await PickLocationAndCoordinatesAsync(
                itemProfile,
                LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions.From(itemProfile, null, false, true, true, SelectionMode.Single));
        }

        /// <summary>
        /// Same present, wait-for-dismissal and read-latest-action sequence as the location-only
        /// picker, using the picker that also yields coordinates.
        /// </summary>
        private async Task<IEnumerable<LocationAndCoordinateSelection>> PickLocationAndCoordinatesAsync(
            IItemProfile itemProfile,
            LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions pickerOptions)
        {
            this._logger.Info($"Chosen item profile: {itemProfile.ItemProfileTitle}");

            using var disposable = new CompositeDisposable();

            var locationPickerVM = this._locationAndCoordinatesOnDrawingPickerViewModelFactory(
                itemProfile,
                pickerOptions);

            // Seeded with Cancel so closing the modal without a Set action is reported as
            // cancellation.
            var pickerSubject =
                new BehaviorSubject<DataInputResult<IEnumerable<LocationAndCoordinateSelection>>>(
                    DataInputResult<IEnumerable<LocationAndCoordinateSelection>>.Cancel);
            locationPickerVM.ActionObservable.Subscribe(pickerSubject)
                .DisposeWith(disposable);

            await this._navigationService.PresentModalAsync(locationPickerVM);

            // Waits for this picker's dismissal, or for a dismissal whose view model has been
            // collected.
            await this._navigationService.NavigationEvents
                .Where(e => e.NavigationAction == NavigationAction.Dismissed &&
                            (!e.WeakNavigableViewModel.TryGetTarget(out var vm) || vm == locationPickerVM))
                .FirstAsync();

            var result = pickerSubject.Value;
            if (result.Action != DataInputResultAction.Set)
                throw new TaskCanceledException();

            return result.Value;
        }

        /// <summary>
        /// Creates one item of the given profile at the chosen location and point; returns null
        /// when nothing was created, including when the profile is neither an issue nor a process
        /// profile.
        /// </summary>
        private async Task<IItemContext> AddItemAtLocationAndCoordinatesAsync(
            IItemProfile itemProfile,
            LocationOptionViewModel locationOptionViewModel,
            PointD coordinates)
        {
            // The in-progress message is shown before the type check, so it also appears when
            // creation then yields no item.
            this._snackbarMessageService.Show(
                this._snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(
                    string.Format(Strings.ItemServiceItemCreationInProgressMessage, itemProfile.ItemProfileTitle, locationOptionViewModel.Location.Title)));

            IItemContext itemContext = null;

            // Item is Issue
            if (itemProfile is IIssueItemProfile issueItemProfile)
            {
                var drawing = locationOptionViewModel.Drawing;
                var location = locationOptionViewModel.Location;
                var issue = await this._issueService.AddIssueAsync(drawing, location, new IssueInfo
                {
                    IssueProfile = issueItemProfile.IssueProfile,
                    Coordinates = coordinates
                });
                                
                // A null issue from the service leaves itemContext null, so no success message is
                // shown.
                if (issue != null)
                    itemContext = new IssueContext { Drawing = drawing, Location = location, Issue = issue }; 
            }
            // Item is Process
            else if (itemProfile is IProcessItemProfile processItemProfile)
            {
                // Passed to the confirmation modal as its observer; the modal reports the created
                // processes through it.
                var processesCreationSubject = new Subject<IEnumerable<IProcessContext>>();
                // The factory is passed as a delegate, so the navigation service decides when the
                // view model is built.
                await this._navigationService.PresentModalAsync(
                    () => this._confirmAddingProcessViewModelFactory(
                        processItemProfile.Subcategory,
                        processItemProfile.ProcessProfile,
                        new[]
                        {
                            new ProcessCreationContext
                            {
                                // Exactly one creation context is sent, matching the single
                                // selection.
                                LocationContext = 
                                    new LocationContext {Drawing = locationOptionViewModel.Drawing, Location = locationOptionViewModel.Location},
                                Coordinates = coordinates
                            }
                        },
                        processesCreationSubject));

                // Waits for the first list pushed by the modal; if the subject completes without a
                // value the result is null.
                var processes = await processesCreationSubject.FirstOrDefaultAsync();

                // Takes the first process, which matches the single creation context sent; null or
                // empty leaves the result null.
                var processContext = processes?.FirstOrDefault();
                if (processContext != null)
                    itemContext = processContext;
            }

            // The success message is shown only when an item context was produced.
            if (itemContext != null)
                this._snackbarMessageService.Show(
                    this._snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
                        string.Format(Strings.ItemServiceItemCreatedMessage, itemProfile.ItemProfileTitle)));

            return itemContext;
        }

        /// <summary>
        /// Creates one item per selected location and returns every context that was actually
        /// created; an empty list means nothing was created.
        /// </summary>
        private async Task<IEnumerable<IItemContext>> AddItemsAtLocationAndCoordinatesAsync(
            IItemProfile itemProfile,
            IEnumerable<(LocationOptionViewModel, PointD)> itemCreationContexts)
        {
            // Materialised once so the count in the in-progress message does not re-enumerate the
            // caller's sequence.
            var itemCreationCtxs = itemCreationContexts.ToList();

            this._snackbarMessageService.Show(
                this._snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(
                    string.Format(Strings.ItemServiceMultiItemCreationInProgressMessage, itemCreationCtxs.Count, itemProfile.ItemProfileTitle)));

            var itemContexts = new List<IItemContext>();

            // Item is Issue
            if (itemProfile is IIssueItemProfile issueItemProfile)
            {
                // Issues are created one at a time, each awaited before the next; e.g. three
                // selections where one AddIssueAsync call returns null give two contexts.
                foreach (var itemCreationContext in itemCreationContexts)
                {
                    var drawing = itemCreationContext.Item1.Drawing;
                    var location = itemCreationContext.Item1.Location;
                    var coordinates = itemCreationContext.Item2;
                    var issue = await this._issueService.AddIssueAsync(drawing, location, new IssueInfo
                    {
                        IssueProfile = issueItemProfile.IssueProfile,
                        Coordinates = coordinates
                    });

                    if (issue != null)
                        itemContexts.Add(new IssueContext { Drawing = drawing, Location = location, Issue = issue });
                }

                return itemContexts;
            }
            // Item is Process
            else if (itemProfile is IProcessItemProfile processItemProfile)
            {
                // Receives the processes created by the confirmation modal for the whole batch.
                var processesCreationSubject = new Subject<IEnumerable<IProcessContext>>();
                await this._navigationService.PresentModalAsync(
                    () => this._confirmAddingProcessViewModelFactory(
                        processItemProfile.Subcategory,
                        processItemProfile.ProcessProfile,
                        itemCreationContexts.Select(ctx => {
                            var drawing = ctx.Item1.Drawing;
                            var location = ctx.Item1.Location;
                            var coordinates = ctx.Item2;

                            return new ProcessCreationContext()
                            {
                                LocationContext = new LocationContext { Drawing = drawing, Location = location },
                                Coordinates = coordinates
                            };
                        }),
                        processesCreationSubject));

                // Waits for the modal's first emission; completion without a value gives null and
                // adds nothing.
                var processes = await processesCreationSubject.FirstOrDefaultAsync();

                // Every returned process context is kept, unlike the single-item path, which keeps
                // only the first.
                if (processes != null)
                    itemContexts.AddRange(processes);
            }

            // The success message is shown only when at least one context was collected.
            if (itemContexts.Any())
                this._snackbarMessageService.Show(
                    this._snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
                        string.Format(Strings.ItemServiceItemCreatedMessage, itemProfile.ItemProfileTitle)));

            return itemContexts;
        }

        #endregion
    }
}
