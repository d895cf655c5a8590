/*
 * Lets the user pick locations on drawings and place a point on the plan for each one, returning a
 * list of location-and-coordinate pairs. Choosing a location option starts an item placement in
 * the plan viewer. The viewer reports the placed location and point back through the observer
 * built in CreatePlanViewerControlViewModel, which records the pair in
 * IsolationContainer.SelectedValues and pushes the list to ActionObserver. In single mode the
 * picker can close itself after one placement. In multi mode the location choice is reset after
 * each placement so the user can pick the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Location;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Extensions;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using ReactiveUI;

namespace Presentation.ViewModel.Picker.Location
{
    public class LocationAndCoordinatesOnDrawingPickerViewModel : BaseLocationOnDrawingPickerViewModel<LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions, IEnumerable<LocationAndCoordinateSelection>,
        LocationAndCoordinateSelection>
    {
        /// <summary>
        /// Builds the plan viewer control from the picker options, navigation service, location
        /// provider and an observer that receives each placed location with its optional
        /// coordinates.
        /// </summary>
        private readonly Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>>, IObserver<(ILocation Location, PointD? Coordinates)>, PlanViewerControlViewModel> _planViewerControlViewModelFactory;

        public LocationAndCoordinatesOnDrawingPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILocationOnDrawingPickerViewModelDelegate locationOnDrawingPickerViewModelDelegate,
            IPlanViewerNavigationService planViewerNavigationService,
            Func<System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, DrawingOptionViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<DrawingOptionViewModel>> drawingPickerViewModelFactory,
            Func<System.Collections.ObjectModel.ReadOnlyObservableCollection<LocationOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LocationOptionViewModel>> locationPickerViewModelFactory,
            Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>>, IObserver<(ILocation Location, PointD? Coordinates)>, PlanViewerControlViewModel> planViewerControlViewModelFactory,
            PickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, locationOnDrawingPickerViewModelDelegate, planViewerNavigationService,
                drawingPickerViewModelFactory, locationPickerViewModelFactory, pickerOptions ?? PickerOptions.Default())
        {
            _planViewerControlViewModelFactory = planViewerControlViewModelFactory.AssertNotNull(nameof(planViewerControlViewModelFactory));
        }

        /// <summary>
        /// Single mode never offers an explicit set action, because a placement completes it
        /// directly. In any other mode the action is enabled while at least one pair is selected.
        /// Switch drops the count subscription of the previous mode whenever the mode changes.
        /// </summary>
        protected override IObservable<bool> CanSetValue => this.WhenAnyValue(x => x.SelectionMode)
            .Select(mode => mode switch
            {
                SelectionMode.Single => Observable.Return(false),
                _ => IsolationContainer.SelectedValues.ObserveCount().Select(c => c > 0)
            })
            .Switch();

        protected override Task SetValueAsync()
        {
            ActionObserver.OnNext(DataInputResult<IEnumerable<LocationAndCoordinateSelection>>.Set(IsolationContainer.SelectedValues));
            return Task.CompletedTask;
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            // Keying on the location id means re-emitting the same option does nothing. Clearing
            // to null (for example, after a cancelled placement) and then choosing the same
            // location again passes through, because the key changes from null to the id.
            this.WhenAnyValue(x => x.IsolationContainer.SelectedLocationOption).DistinctUntilChanged(l => l?.Location.Id).Subscribe(locationOption =>
            {
                if (IsolationContainer.SelectedDrawing == null || locationOption == null)
                {
                    return;
                }

                // Emits a provisional result of the existing pairs plus the new location with null
                // coordinates, before any point has been placed.
                ActionObserver.OnNext(DataInputResult<IEnumerable<LocationAndCoordinateSelection>>.Set(
                    IsolationContainer.SelectedValues.Append(new LocationAndCoordinateSelection { Location = locationOption, Coordinates = null })));

                if (locationOption.Location != null)
                {
                    // Starts placing an item for the chosen location, passing the item profile's
                    // subcategory (null when no profile was given) and the location as the only
                    // allowed one.
                    PlanViewerControlViewModel.PlanViewerController.StartAddingItem(PlanViewerItemCreationOptions.From(Options.ItemProfile?.Subcategory, new ILocation[] { locationOption.Location },
                        Options.ItemProfile, locationOption.Location));
                }
            }).DisposeWith(Disposables);

            // Fires when either the session object or its state changes, so a replaced session and
            // a state change on the current one are both seen.
            this.WhenAnyValue(x => x.PlanViewerControlViewModel.PlaceAndAddItemSession, x => x.PlanViewerControlViewModel.PlaceAndAddItemSession.State)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(
                    x =>
                    {
                        (var session, var state) = x;
                        // A null session also yields true, so the pickers stay visible until a
                        // placement is actually in progress.
                        ShowDrawingAndLocationPickers = session?.State != ItemEditingState.InProgress;

                        if (state == ItemEditingState.Cancelled)
                        {
                            // Clearing the option after a cancel lets the user choose the same
                            // location again.
                            IsolationContainer.SelectedLocationOption = null;
                        }
                    }).DisposeWith(Disposables);
        }

        protected override PlanViewerControlViewModel CreatePlanViewerControlViewModel(IPlanViewerNavigationService planViewerNavigationService,
            Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>> locationProvider, IObserver<ILocation> locationSelectionObserver) =>
            _planViewerControlViewModelFactory.Invoke(Options, planViewerNavigationService, locationProvider, Observer.Create<(ILocation Location, PointD? Coordinates)>(async x =>
            {
                (var location, var coordinates) = x;

                // The base observer always gets the location, even when no coordinates came with
                // it.
                locationSelectionObserver.OnNext(location);

                // A pair is recorded only when both the location and the point are present.
                if(location != null && coordinates != null)
                {
                    if (SelectionMode == SelectionMode.Single)
                    {
                        IsolationContainer.SelectedValues.Clear();
                    }
                    // The stored location is the currently selected option view model, not the
                    // location reported by the viewer.
                    IsolationContainer.SelectedValues.Add(new LocationAndCoordinateSelection() { Location = IsolationContainer.SelectedLocationOption, Coordinates = coordinates});
                    ActionObserver.OnNext(DataInputResult<IEnumerable<LocationAndCoordinateSelection>>.Set(IsolationContainer.SelectedValues));

                    // With the default options CloseWhenValueSelected is true, so in single mode
                    // one placement pops this page first and then completes the result stream.
                    if (Options.CloseWhenValueSelected && SelectionMode == SelectionMode.Single)
                    {
                        await NavigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                        ActionObserver.OnCompleted();
                    }

                    if (SelectionMode == SelectionMode.Multi)
                    {
                        // Resets the choice so the location subscription restarts placement when
                        // the user picks the next location.
                        IsolationContainer.SelectedLocationOption = default;
                    }
                }
            }, () =>
            {
                // Completion of the viewer's stream completes the picker's result stream as well.
                ActionObserver.OnCompleted();
            }));

        /// <summary>
        /// Wraps each pair so the base class can show it with drawing and location titles.
        /// </summary>
        protected override ILocationSelectionViewModel ConvertToLocationSelection(LocationAndCoordinateSelection selection) => new LocationSelectionViewModelAdapter(selection);

        /// <summary>
        /// Only pairs that came from the adapter can be recovered. Any other selection maps to a
        /// default pair with a null location and null coordinates.
        /// </summary>
        protected override LocationAndCoordinateSelection ConvertToSelection(ILocationSelectionViewModel locationSelection) =>
            (locationSelection as LocationSelectionViewModelAdapter) switch
            {
                LocationSelectionViewModelAdapter ldsvm => ldsvm.Selection,
                _ => default
            };

        private class LocationSelectionViewModelAdapter : ILocationSelectionViewModel
        {
            private readonly LocationAndCoordinateSelection _selection;

            public LocationSelectionViewModelAdapter(LocationAndCoordinateSelection selection)
            {
                _selection = selection;
            }
            /// <summary>
            /// The null-conditional chain yields null titles for a pair with no location option.
            /// </summary>
            public string DrawingTitle => _selection.Location?.Drawing?.Title;

            public string LocationTitle => _selection.Location?.Option?.Title;

            internal LocationAndCoordinateSelection Selection => _selection;
        }

        /// <summary>
        /// Immutable settings for this picker. The constructor is private, so instances come only
        /// from Default or From.
        /// </summary>
        public readonly struct PickerOptions : ILocationPickerOptions
        {
            private PickerOptions(IItemProfile itemProfile, string title,
                bool allowClearAction, bool allowDrillDownNavigation, bool allowChangingSelectionMode, SelectionMode selectionMode)
            {
                ItemProfile = itemProfile;
                Title = title;
                AllowClearAction = allowClearAction;
                AllowDrillDownNavigation = allowDrillDownNavigation;
                AllowChangingSelectionMode = allowChangingSelectionMode;
                SelectionMode = selectionMode;
            }

            public IItemProfile ItemProfile { get; }

            public string Title { get; }

            /// <summary>
            /// Fixed to true, so callers cannot turn off closing after a single-mode placement.
            /// </summary>
            public bool CloseWhenValueSelected => true;
            public bool AllowClearAction { get; }
            public bool AllowDrillDownNavigation { get; }
            public bool AllowChangingSelectionMode { get; }
            public SelectionMode SelectionMode { get; }

            /// <summary>
            /// Same values as calling From with no arguments: no profile or title, clear and
            /// drill-down allowed, single mode that cannot be changed.
            /// </summary>
            public static PickerOptions Default() => From(itemProfile: null, title: null, allowClearAction: true, allowDrillDownNavigation: true, allowChangingSelectionMode: false,
                selectionMode: SelectionMode.Single);

            public static PickerOptions From(IItemProfile itemProfile = null, string title = null, bool allowClearAction = true,
                bool allowDrillDownNavigation = true, bool allowChangingSelectionMode = false, SelectionMode selectionMode = SelectionMode.Single) =>
                new(itemProfile: itemProfile, title: title,
                    allowClearAction: allowClearAction, allowDrillDownNavigation: allowDrillDownNavigation, allowChangingSelectionMode: allowChangingSelectionMode, selectionMode: selectionMode);
        }
    }

    /// <summary>
    /// Mutable value type. Coordinates stay null for the provisional entry emitted when a location
    /// is chosen but no point has been placed yet.
    /// </summary>
    public struct LocationAndCoordinateSelection
    {
        public LocationOptionViewModel Location { get; set; }

        public PointD? Coordinates { get; set; }
    }

}
