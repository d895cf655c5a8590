/*
 * Text field change entry with its value and a hyperlink selection command.
 */
using System.Windows.Input;

namespace Presentation.ViewModel.Issue.History
{
    public interface ITextValueFieldChangeViewModel : IFieldChangeViewModel
    {
        string Value { get; }
        ICommand SelectHyperlinkCommand { get; }
    }
}
