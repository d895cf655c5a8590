/*
 * Form status state: a StatusLabel value with a new-change flag, plus a note.
 */
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IStatusState : IState<StatusLabel>
    {
        string Note { get; }
    }
}
