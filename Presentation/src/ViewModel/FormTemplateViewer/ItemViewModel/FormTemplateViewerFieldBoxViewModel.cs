/*
 * Flattens one field box and its owning field template into read-only values for display.
 * Position, size and attributes come from the box, while Page and FormFieldTemplateId come from
 * the field template.
 */
using Business.Contract.Model.Form.Field;
using ReactiveUI;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.FormTemplateViewer.ItemViewModel
{
    public class FormTemplateViewerFieldBoxViewModel
    {
        private readonly FormFieldTemplateFieldBox _fieldBox;
        public string Id { get; }
        public string FormFieldTemplateId { get; }
        public double X { get; }
        public double Y { get; }
        public double Height { get; }
        public double Width { get; }
        public int Page { get; }
        public FormFieldTemplateFieldBoxAttribute? Attributes { get; }

        /// <summary>
        /// Values are read once here, so this view-model does not follow later changes to the box
        /// or the template.
        /// </summary>
        public FormTemplateViewerFieldBoxViewModel(FormFieldTemplateFieldBox fieldBox, IFormFieldTemplate formFieldTemplate)
        {
            Id = fieldBox.Id;
            X = fieldBox.X;
            Y = fieldBox.Y;
            Height = fieldBox.Height;
            Width = fieldBox.Width;
            Attributes = fieldBox.Attributes;
            FormFieldTemplateId = formFieldTemplate.Id;
            Page = formFieldTemplate.Page;
            this._fieldBox = fieldBox;
        }

        /// <summary>
        /// Exposes the original box, which the interaction log message reads through
        /// FormFieldTemplateSelection.
        /// </summary>
        internal FormFieldTemplateFieldBox FieldBox => this._fieldBox;
    }
}
