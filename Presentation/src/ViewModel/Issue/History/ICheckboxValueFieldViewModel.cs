/*
 * Checkbox history field with a label, whose checked value is wrapped in a state carrying a
 * new-change flag.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface ICheckboxValueFieldViewModel : IFieldViewModel
    {
        IState<bool> IsCheckedState { get; }
        string Label { get; }
    }
}
