/*
 * Maps a form field template's content type to a filter field type, folding several content types
 * into one shared type. The switch keeps no state, so calls can come in any order. Checkbox is the
 * only content type whose result also depends on the template's field boxes.
 */
using Business.Contract.Extension.Model.Common;
using Business.Contract.Model.Form;
using Common.Contract.Converter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;

using Business.Contract.Model.Form.Field;



namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form
{
    /// <summary>
    /// The switch arms are tried top to bottom, so the guarded Checkbox arm must stay above the
    /// plain Checkbox arm, or every checkbox would become LinkedCheckbox. For example, a Checkbox
    /// template with zero or one field box gives Checkbox, and one with three boxes gives
    /// LinkedCheckbox. Some mappings cross kinds: TimeSpan gives Date, and MultiAttachment gives
    /// Image. A null template makes the switched value null, which only the discard arm matches.
    /// </summary>
    public class FormFieldTemplateFieldTypeConverter : IConverter<IFormFieldTemplate, FieldType>
    {
        /// <summary>
        /// A null template or an unmapped content type gives FieldType.Unknown, not an exception.
        /// </summary>
        public FieldType Convert(IFormFieldTemplate? formFieldTemplate) => formFieldTemplate?.ContentType switch
        {
            FormFieldTemplateContentType.Text
            or FormFieldTemplateContentType.ListItem
            or FormFieldTemplateContentType.Equipment
            or FormFieldTemplateContentType.TextMultiLine => FieldType.Text,

            FormFieldTemplateContentType.Integer
            or FormFieldTemplateContentType.Counter => FieldType.Integer,

            FormFieldTemplateContentType.Decimal
            or FormFieldTemplateContentType.Measurement => FieldType.Decimal,

            FormFieldTemplateContentType.Date
            or FormFieldTemplateContentType.DateEditable
            or FormFieldTemplateContentType.TimeSpan => FieldType.Date,

            FormFieldTemplateContentType.Time
            or FormFieldTemplateContentType.TimeEditable => FieldType.Time,

            FormFieldTemplateContentType.DateTime
            or FormFieldTemplateContentType.DateAndTimeEditable => FieldType.DateTime,

            FormFieldTemplateContentType.Link => FieldType.Link,

            FormFieldTemplateContentType.List => FieldType.List,

            FormFieldTemplateContentType.UserList
            or FormFieldTemplateContentType.CreatedByUser => FieldType.UserList,

            FormFieldTemplateContentType.TeamList
            or FormFieldTemplateContentType.AssignedToAndCc => FieldType.TeamList,

            FormFieldTemplateContentType.Checkbox when formFieldTemplate.FieldBoxes.Count <= 1 => FieldType.Checkbox,
            FormFieldTemplateContentType.Checkbox => FieldType.LinkedCheckbox,

            FormFieldTemplateContentType.PassFailNa => FieldType.PassFailNa,

            FormFieldTemplateContentType.Image 
            or FormFieldTemplateContentType.MultiAttachment => FieldType.Image,

            FormFieldTemplateContentType.Signature => FieldType.Signature,

            FormFieldTemplateContentType.Drawing => FieldType.Drawing,

            FormFieldTemplateContentType.Location => FieldType.Location,

            _ => FieldType.Unknown
        };
    }
}
