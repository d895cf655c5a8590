using System.Collections.ObjectModel;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using ReactiveUI;

namespace Presentation.ViewModel.Picker.Location
{
    /// <summary>
    /// Picker that selects locations by drawing in the plan viewer; Multi mode gathers several into
    /// SelectedValues.
    /// </summary>
    public interface ILocationOnDrawingPickerViewModel : IActivableBaseViewModel, INavigableViewModel
    {
        string Title { get; }

        /// <summary>
        /// The plan viewer control view model.
        /// </summary>
        PlanViewer.Control.PlanViewerControlViewModel PlanViewerControlViewModel { get; }

        /// <summary>
        /// Whether to show the picker or not.
        /// </summary>
        bool IsShown { get; set; }

        /// <summary>
        /// The selected drawing name.
        /// </summary>
        string SelectedDrawingName { get; }

        /// <summary>
        /// The selected location name.
        /// </summary>
        string SelectedLocationName { get; }

        /// <summary>
        /// Whether to show elements related to drawing and location pickers
        /// </summary>
        bool ShowDrawingAndLocationPickers { get; }

        /// <summary>
        /// Tho selection mode of the picker.
        /// </summary>
        SelectionMode SelectionMode { get; }

        /// <summary>
        /// The label to show for the selected values;
        /// </summary>
        string SelectedValuesTitle { get; }

        /// <summary>
        /// The selected values.
        /// </summary>
        ReadOnlyObservableCollection<ILocationSelectionViewModel> SelectedValues { get; }

        /// <summary>
        ///     Cancel the selection of the picker.
        /// </summary>
        ReactiveCommand<Unit, Unit> CancelCommand { get; }

        /// <summary>
        ///     Clear the selected value of the picker.
        /// </summary>
        ReactiveCommand<Unit, Unit> ClearCommand { get; }

        /// <summary>
        ///     Confirm the selection of the picker.
        /// </summary>
        ReactiveCommand<Unit, Unit> SetCommand { get; }

        /// <summary>
        /// Change the drawing in the plan view.
        /// </summary>
        ReactiveCommand<Unit, Unit> ChangeDrawingCommand { get; }

        /// <summary>
        /// Change the location (including drilling down).
        /// </summary>
        ReactiveCommand<Unit, Unit> ChangeLocationCommand { get; }

        /// <summary>
        /// Changes the selection mode;
        /// </summary>
        ReactiveCommand<SelectionMode, Unit> SetSelectionModeCommand { get; }

        /// <summary>
        /// Remove the selected location;
        /// </summary>
        ReactiveCommand<ILocationSelectionViewModel, Unit> RemoveSelectedLocationCommand { get; }
    }
}
