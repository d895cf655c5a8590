/*
 * Auto-fill behavior for an issue field that cannot be copied, with a parameterless command to
 * show why.
 */
using System.Reactive;
using ReactiveUI;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public interface INotCopiableIssueFieldAutoFillBehavior : IIssueFieldAutoFillBehavior
    {
        ReactiveCommand<Unit, Unit> ShowNotCopiableReasonCommand { get; }
    }
}
