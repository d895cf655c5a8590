/*
 * Init returns the ready form-field auto-fill behavior; keepOriginalValue is false when omitted.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using global::Presentation.ViewModel.FormViewer.AutoFill.Field;

    internal interface IInitializableFormFieldAutoFillBehavior
    {
        IFormFieldAutoFillBehavior Init(bool keepOriginalValue = false);
    }
}
