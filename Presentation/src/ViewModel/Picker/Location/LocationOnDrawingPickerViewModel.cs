/*
 * Collects locations picked on a drawing into the isolation container's selected values and
 * publishes the growing list as a data input result. After the base first activation, one
 * subscription watches the chosen location option. It adds each new one to the list, clearing the
 * list first in single mode, and pushes the list to the action observer. In single mode, when
 * closing is configured, it also pops the screen and completes the stream. The plan viewer control
 * comes from an injected factory that gets the options and the location selection observer as
 * passed in. Nested adapters convert between stored location options and the display interface the
 * base class works with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.DataInput;
using Business.Contract.Model.Location;
using Presentation.Contract.Service.PlanViewer;
using Common.Reactive.Extensions;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Category;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using ReactiveUI;
using Common.Reactive;

namespace Presentation.ViewModel.Picker.Location
{
    /// <summary>
    /// Picker that records locations only, without a point, returning every location collected.
    /// </summary>
    public class LocationOnDrawingPickerViewModel : BaseLocationOnDrawingPickerViewModel<LocationOnDrawingPickerViewModel.PickerOptions, IEnumerable<LocationOptionViewModel>, LocationOptionViewModel>
    {
        /// <summary>
        /// Setting is enabled once at least one location is collected, whatever the selection mode.
        /// </summary>
        protected override IObservable<bool> CanSetValue => IsolationContainer.SelectedValues.ObserveCount().Select(c => c > 0);

        /// <summary>
        /// Takes the options, the plan viewer navigation service, a per-drawing location provider
        /// and the observer for picked locations, and builds the plan viewer control; it is used
        /// only by CreatePlanViewerControlViewModel.
        /// </summary>
        private readonly Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>>, IObserver<ILocation>, PlanViewerControlViewModel> _planViewerControlViewModelFactory;

        public LocationOnDrawingPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILocationOnDrawingPickerViewModelDelegate locationOnDrawingPickerViewModelDelegate,
            IPlanViewerNavigationService planViewerNavigationService,
            Func<System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, DrawingOptionViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<DrawingOptionViewModel>> drawingPickerViewModelFactory,
            Func<System.Collections.ObjectModel.ReadOnlyObservableCollection<LocationOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LocationOptionViewModel>> locationPickerViewModelFactory,
            Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>>, IObserver<ILocation>, PlanViewerControlViewModel> planViewerControlViewModelFactory,
            PickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, locationOnDrawingPickerViewModelDelegate, planViewerNavigationService,
                drawingPickerViewModelFactory, locationPickerViewModelFactory, pickerOptions ?? PickerOptions.Default())
        {
            // The factory is checked with AssertNotNull at construction, so the plan viewer
            // control can later be built without a null check.
            _planViewerControlViewModelFactory = planViewerControlViewModelFactory.AssertNotNull(nameof(planViewerControlViewModelFactory));
        }

        /// <summary>
        /// Publishes the current list as the result but does not complete the stream, so the picker
        /// stays open after an explicit set.
        /// </summary>
        protected override Task SetValueAsync()
        {
            ActionObserver.OnNext(DataInputResult<IEnumerable<LocationOptionViewModel>>.Set(IsolationContainer.SelectedValues));
            return Task.CompletedTask;
        }

        protected override void OnFirstActivation()
        {
            // The base setup runs before the location subscription below is added.
            base.OnFirstActivation();
            // Only a change in location Id is handled, so the same location is not added twice in
            // a row.
            this.WhenAnyValue(x => x.IsolationContainer.SelectedLocationOption).DistinctUntilChanged(l => l?.Location.Id).Subscribe(async locationOption =>
            {
                // A location counts only when a drawing is selected too.
                if (IsolationContainer.SelectedDrawing == null || locationOption == null)
                {
                    return;
                }

                // The location is collected and the updated list is published at once.
                if (SelectionMode == SelectionMode.Single)
                {
                    // Clearing first keeps single mode at most one entry: picking A and then B
                    // leaves the list as [B].
                    IsolationContainer.SelectedValues.Clear();
                }
                IsolationContainer.SelectedValues.Add(locationOption);
                // The full list is published after every addition, so the caller already holds the
                // latest picks before any explicit set.
                ActionObserver.OnNext(DataInputResult<IEnumerable<LocationOptionViewModel>>.Set(IsolationContainer.SelectedValues));

                // CloseWhenValueSelected is true unless the options were built with
                // From(closeWhenValueSelected: false).
                if (Options.CloseWhenValueSelected && SelectionMode == SelectionMode.Single)
                {
                    // In single mode, when closing is configured, the screen is popped before the
                    // result stream is completed.
                    await NavigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                    // Completing the stream only after the awaited pop means the result ends once
                    // the picker screen is gone.
                    ActionObserver.OnCompleted();
                }

                // Resetting to null emits once more, and that emission ends at the null check
                // above. It also makes a repeat pass the Id filter: picking A, reset to null, then
                // A again gives the Ids A, null, A, each a change, so the list becomes [A, A].
                if (SelectionMode == SelectionMode.Multi)
                {
                    // Multi mode clears the choice so that choosing the same location again later
                    // counts as a new change.
                    IsolationContainer.SelectedLocationOption = default;
                }

            }).DisposeWith(Disposables);
        }

        /// <summary>
        /// The selection observer is handed to the factory unchanged, unlike the coordinates
        /// picker, which wraps it.
        /// </summary>
        protected override PlanViewerControlViewModel CreatePlanViewerControlViewModel(IPlanViewerNavigationService planViewerNavigationService,
            Func<IDrawing, DynamicData.IObservableList<Contract.Context.ILocationContext>> locationProvider, IObserver<ILocation> locationSelectionObserver) =>
            _planViewerControlViewModelFactory.Invoke(Options, planViewerNavigationService, locationProvider, locationSelectionObserver);

        /// <summary>
        /// Each stored option is wrapped so the base class can show its drawing and location
        /// titles.
        /// </summary>
        protected override ILocationSelectionViewModel ConvertToLocationSelection(LocationOptionViewModel selection) => new LocationSelectionViewModelAdapter(selection);

        /// <summary>
        /// Anything other than this adapter maps to null.
        /// </summary>
        protected override LocationOptionViewModel ConvertToSelection(ILocationSelectionViewModel locationSelection) =>
            (locationSelection as LocationSelectionViewModelAdapter) switch
            {
                LocationSelectionViewModelAdapter ldsvm => ldsvm.Selection,
                _ => default
            };

        /// <summary>
        /// Exposes the wrapped option's drawing and option titles; a missing Drawing or Option
        /// gives a null title instead of throwing.
        /// </summary>
        private class LocationSelectionViewModelAdapter : ILocationSelectionViewModel
        {
            private readonly LocationOptionViewModel _selection;

            public LocationSelectionViewModelAdapter(LocationOptionViewModel selection)
            {
                _selection = selection;
            }
            public string DrawingTitle => _selection.Drawing?.Title;

            public string LocationTitle => _selection.Option?.Title;

            /// <summary>
            /// ConvertToSelection reads this to get back the exact option that was wrapped.
            /// </summary>
            internal LocationOptionViewModel Selection => _selection;
        }

        /// <summary>
        /// Immutable options; unlike the coordinates picker, closing on selection can be configured
        /// here and no item profile is carried.
        /// </summary>
        public readonly struct PickerOptions : ILocationPickerOptions
        {
            private PickerOptions(string title, bool closeWhenValueSelected,
                bool allowClearAction, bool allowDrillDownNavigation, bool allowChangingSelectionMode, SelectionMode selectionMode)
            {
                Title = title;
                CloseWhenValueSelected = closeWhenValueSelected;
                AllowClearAction = allowClearAction;
                AllowDrillDownNavigation = allowDrillDownNavigation;
                AllowChangingSelectionMode = allowChangingSelectionMode;
                SelectionMode = selectionMode;
            }

            public string Title { get; }
            public bool CloseWhenValueSelected { get; }
            public bool AllowClearAction { get; }
            public bool AllowDrillDownNavigation { get; }
            public bool AllowChangingSelectionMode { get; }
            public SelectionMode SelectionMode { get; }

            /// <summary>
            /// Gives the same values as From called with no arguments: closes on selection, allows
            /// clear and drill-down, and uses fixed single selection.
            /// </summary>
            public static PickerOptions Default() => From(title: null, closeWhenValueSelected: true, allowClearAction: true, allowDrillDownNavigation: true, allowChangingSelectionMode: false,
                selectionMode: SelectionMode.Single);

            /// <summary>
            /// Every argument is optional, so callers name only the settings they change, for
            /// example From(selectionMode: SelectionMode.Multi) for a multi picker that keeps the
            /// other defaults.
            /// </summary>
            public static PickerOptions From(string title = null, bool closeWhenValueSelected = true, bool allowClearAction = true,
                bool allowDrillDownNavigation = true, bool allowChangingSelectionMode = false, SelectionMode selectionMode = SelectionMode.Single) =>
                new(title: title, closeWhenValueSelected: closeWhenValueSelected,
                    allowClearAction: allowClearAction, allowDrillDownNavigation: allowDrillDownNavigation, allowChangingSelectionMode: allowChangingSelectionMode, selectionMode: selectionMode);
        }
    }

}
