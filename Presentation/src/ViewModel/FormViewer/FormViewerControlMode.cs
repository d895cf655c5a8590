/*
 * Control mode of the form viewer; None is the default value.
 */
namespace Presentation.ViewModel.FormViewer
{
    public enum FormViewerControlMode
    {
        None,
        InlineEditor,
        ExternalEditor
    }
}
