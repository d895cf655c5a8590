/*
 * Gives every field auto-fill behavior a shared abstract base with ReactiveUI change notification
 * and the common behavior interface.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using ReactiveUI;

    internal abstract class BaseFormFieldAutoFillBehavior : ReactiveObject, global::Presentation.ViewModel.FormViewer.AutoFill.Field.IFormFieldAutoFillBehavior
    {
        protected BaseFormFieldAutoFillBehavior()
        {
        }
    }
}
