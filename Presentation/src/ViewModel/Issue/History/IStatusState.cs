/*
 * Issue status state: a StatusLabel value with a new-change flag, plus a note and a hyperlink
 * selection command.
 */
using Presentation.ViewModel.Common;
using System.Windows.Input;

namespace Presentation.ViewModel.Issue.History
{
    public interface IStatusState : IState<StatusLabel>
    {
        string Note { get; }
        ICommand SelectHyperlinkCommand { get; }
    }
}
