/*
 * Issue field change entry for a checkbox, exposing whether it is checked.
 */
namespace Presentation.ViewModel.Issue.History
{
    public interface ICheckboxValueFieldChangeViewModel : IFieldChangeViewModel
    {
        bool IsChecked { get; }
    }
}
