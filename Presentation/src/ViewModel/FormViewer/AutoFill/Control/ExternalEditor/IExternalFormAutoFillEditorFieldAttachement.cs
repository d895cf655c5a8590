/*
 * Describes a form field attached to the external auto-fill editor. It exposes the field's
 * template id, property, tags and mandatory flag, its template metadata and content type, and a
 * read-only map from string keys to field box view models.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor
{
    public interface IExternalFormAutoFillEditorFieldAttachement : IFieldAttachement
    {
        string FormFieldTemplateId { get; }
        string Property { get; }
        IReadOnlyCollection<string> Tags { get; }
        bool IsMandatory { get; }
        
        IFormFieldTemplateMetaData TemplateMetaData { get; }
        FormFieldTemplateContentType ContentType { get; }
        
        IReadOnlyDictionary<string, FormViewerFieldBoxViewModel> FieldBoxes { get; }
    }
}
