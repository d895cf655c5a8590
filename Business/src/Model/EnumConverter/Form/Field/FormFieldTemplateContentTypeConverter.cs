/*
 * Turns form field content type codes read as strings into FormFieldTemplateContentType through
 * FromString, the one member overridden from AbstractEnumConverter. Each code is compared with the
 * case labels as a whole string and returns the member of the same spelling, and nothing is kept
 * between calls.
 */
using Business.Contract.Model.Form.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Form.Field
{
    /// <summary>
    /// Converts form field content type codes. This list is a superset of the issue content type
    /// list.
    /// </summary>
    class FormFieldTemplateContentTypeConverter : AbstractEnumConverter<FormFieldTemplateContentType>
    {
        /// <summary>
        /// The result depends only on the argument. For example, "ReadOnlyDate" returns
        /// ReadOnlyDate, while "readonlydate" or " Date" with a leading space matches no label and
        /// takes the default.
        /// </summary>
        public override FormFieldTemplateContentType FromString(string value)
        {
            // Matching is case-sensitive, an unmatched code gives Unknown, and a null value
            // throws.
            switch (value)
            {
                // Labels are in alphabetical order and each code appears once; a duplicate case
                // label does not compile, so a code added twice fails the build.
                case "Checkbox": return FormFieldTemplateContentType.Checkbox;
                case "CreatedByUser": return FormFieldTemplateContentType.CreatedByUser;
                case "CreatedByTeam": return FormFieldTemplateContentType.CreatedByTeam;
                case "CreatedDate": return FormFieldTemplateContentType.CreatedDate;
                case "Date": return FormFieldTemplateContentType.Date;
                case "DateTime": return FormFieldTemplateContentType.DateTime;
                case "Decimal": return FormFieldTemplateContentType.Decimal;
                // Drawing, ExternalReference, Location and ProcessClientId are accepted only for
                // forms.
                case "Drawing": return FormFieldTemplateContentType.Drawing;
                case "ExternalReference": return FormFieldTemplateContentType.ExternalReference;
                case "Image": return FormFieldTemplateContentType.Image;
                case "Integer": return FormFieldTemplateContentType.Integer;
                case "Link": return FormFieldTemplateContentType.Link;
                case "List": return FormFieldTemplateContentType.List;
                case "Location": return FormFieldTemplateContentType.Location;
                case "PassFailNa": return FormFieldTemplateContentType.PassFailNa;
                case "ProcessClientId": return FormFieldTemplateContentType.ProcessClientId;
                // Each ReadOnly code maps to its own member, separate from the editable Date,
                // DateTime, Decimal, Image, Integer, Text and Time members.
                case "ReadOnlyDate": return FormFieldTemplateContentType.ReadOnlyDate;
                case "ReadOnlyDateTime": return FormFieldTemplateContentType.ReadOnlyDateTime;
                case "ReadOnlyDecimal": return FormFieldTemplateContentType.ReadOnlyDecimal;
                case "ReadOnlyImage": return FormFieldTemplateContentType.ReadOnlyImage;
                case "ReadOnlyInteger": return FormFieldTemplateContentType.ReadOnlyInteger;
                case "ReadOnlyText": return FormFieldTemplateContentType.ReadOnlyText;
                case "ReadOnlyTime": return FormFieldTemplateContentType.ReadOnlyTime;
                case "Signature": return FormFieldTemplateContentType.Signature;
                case "TeamList": return FormFieldTemplateContentType.TeamList;
                case "Text": return FormFieldTemplateContentType.Text;
                case "Time": return FormFieldTemplateContentType.Time;
                case "UserList": return FormFieldTemplateContentType.UserList;
                // A null value matches no label and lands here as well, so it gives Unknown rather
                // than an exception.
                default: return FormFieldTemplateContentType.Unknown;
            }
        }
    }
}
