/*
 * Flattens a template field box into a read-only view model by copying its id, geometry and
 * attributes once, and tags it with the owning template's id and page so callers can locate the
 * box without holding the template.
 */
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel
{
    public class FormViewerFieldBoxViewModel
    {
        private readonly FormFieldTemplateFieldBox _fieldBox;

        public FormViewerFieldBoxViewModel(FormFieldTemplateFieldBox fieldBox, IFormFieldTemplate formFieldTemplate)
        {
            Id = fieldBox.Id;
            X = fieldBox.X;
            Y = fieldBox.Y;
            Height = fieldBox.Height;
            Width = fieldBox.Width;
            Attributes = fieldBox.Attributes;
            FormFieldTemplateId = formFieldTemplate.Id;
            Page = formFieldTemplate.Page;

            // The source box is kept so internal code can still reach the original object behind
            // the copied values.
            _fieldBox = fieldBox;
        }

        public string Id { get; }

        public string FormFieldTemplateId { get; }

        public double X { get; }
        public double Y { get; }
        public double Height { get; }
        public double Width { get; }

        public int Page { get; }

        public FormFieldTemplateFieldBoxAttribute? Attributes { get; }

        internal FormFieldTemplateFieldBox FieldBox => _fieldBox;
    }
}
