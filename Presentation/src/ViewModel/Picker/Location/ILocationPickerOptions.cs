/*
 * Settings for a location picker: title, whether it closes on selection, which actions are
 * allowed, and single or multi selection.
 */
namespace Presentation.ViewModel.Picker.Location
{
    public interface ILocationPickerOptions
    {
        string Title { get; }

        bool CloseWhenValueSelected { get; }

        bool AllowClearAction { get; }

        bool AllowDrillDownNavigation { get; }

        bool AllowChangingSelectionMode { get; }

        SelectionMode SelectionMode { get; }
    }
}
