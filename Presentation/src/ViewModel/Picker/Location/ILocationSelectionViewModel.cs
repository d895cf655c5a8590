/*
 * A chosen location shown by its drawing title and its location title.
 */
namespace Presentation.ViewModel.Picker.Location
{
    public interface ILocationSelectionViewModel
    {
        string DrawingTitle { get; }

        string LocationTitle { get; }
    }
}
