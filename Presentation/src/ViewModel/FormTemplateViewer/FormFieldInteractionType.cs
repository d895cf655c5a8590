/*
 * Two-value interaction type; Primary is the default value.
 */
namespace Presentation.ViewModel.FormTemplateViewer
{
    public enum FormFieldInteractionType
    {
        Primary,
        Secondary
    }
}
