/*
 * Auto-fill behavior for a field that cannot be copied, with a parameterless command to show why.
 */
using System.Reactive;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public interface INotCopiableFormFieldAutoFillBehavior : IFormFieldAutoFillBehavior
    {
        ReactiveCommand<Unit, Unit> ShowNotCopiableReasonCommand { get; }
    }
}
