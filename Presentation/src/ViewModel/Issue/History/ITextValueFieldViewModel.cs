/*
 * Text history field with a font-based icon and its text wrapped in a state carrying a new-change
 * flag. It also has a multi-line flag and a command for selecting hyperlinks.
 */
using System.Windows.Input;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Presentation.Contract.Icon;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface ITextValueFieldViewModel : IFieldViewModel
    {
        IFontBasedIcon Icon { get; }
        IState<string> TextState { get; }
        bool IsMultiLine { get; }
        ICommand SelectHyperlinkCommand { get; }
    }
}
