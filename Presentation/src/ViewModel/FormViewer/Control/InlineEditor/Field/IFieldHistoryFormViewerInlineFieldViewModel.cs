/*
 * Inline form viewer field that exposes its template, updates itself from a field history entry
 * and toggles whether it is editable.
 */
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public interface IFieldHistoryFormViewerInlineFieldViewModel
    {
        IFormFieldTemplate FormFieldTemplate { get; }
        void UpdateFrom(IFormFieldHistory formFieldHistory);
        void SetIsEditable(bool isEditable);
    }
}
