/*
 * Two values, Primary and Secondary, tell which kind of form field interaction occurred.
 */
namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    public enum FormFieldInteractionType
    {
        Primary,
        Secondary
    }
}
