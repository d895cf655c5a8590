/*
 * Checkbox history field whose checked value is wrapped in a state with a new-change flag.
 */
namespace Presentation.ViewModel.FormViewer.History
{
    public interface ICheckboxValueFieldViewModel : IFieldViewModel
    {
        IState<bool> IsCheckedState { get; }
    }
}
