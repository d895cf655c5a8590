/*
 * Two values, Primary and Secondary, tell which kind of hyperlink interaction occurred.
 */
namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler
{
    public enum HyperlinkInteractionType
    {
        Primary,
        Secondary
    }
}
