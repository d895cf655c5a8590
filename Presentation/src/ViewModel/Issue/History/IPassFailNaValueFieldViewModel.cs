/*
 * Pass/fail/NA history field with a label, whose value is wrapped in a state carrying a new-change
 * flag.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.Common;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.History
{
    public interface IPassFailNaValueFieldViewModel : IFieldViewModel
    {
        IState<PassFailNa> ValueState { get; }
        string Label { get; }
    }
}
