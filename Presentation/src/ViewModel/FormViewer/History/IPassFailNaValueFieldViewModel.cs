/*
 * Pass/fail/NA history field whose value is wrapped in a state.
 */
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.FormViewer.History
{
    public interface IPassFailNaValueFieldViewModel : IFieldViewModel
    {
        IState<PassFailNa> ValueState { get; }
    }
}
