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
        public override FormFieldTemplateContentType FromString(string value)
        {
            // Matching is case-sensitive, an unmatched code gives Unknown, and a null value
            // throws.
            switch (value)
            {
                case "Checkbox": return FormFieldTemplateContentType.CHECKBOX;
                // Created-by codes map to the assignment members USER_ASSIGN and TEAM_ASSIGN.
                case "CreatedByUser": return FormFieldTemplateContentType.USER_ASSIGN;
                case "CreatedByTeam": return FormFieldTemplateContentType.TEAM_ASSIGN;
                case "CreatedDate": return FormFieldTemplateContentType.CREATED_DATE;
                case "Date": return FormFieldTemplateContentType.DATE;
                case "DateTime": return FormFieldTemplateContentType.DATE_TIME;
                case "Decimal": return FormFieldTemplateContentType.DECIMAL;
                // Drawing, ExternalReference, Location and ProcessClientId are accepted only for
                // forms.
                case "Drawing": return FormFieldTemplateContentType.DRAWING;
                case "ExternalReference": return FormFieldTemplateContentType.EXTERNAL_REFERENCE;
                case "Image": return FormFieldTemplateContentType.IMAGE;
                case "Integer": return FormFieldTemplateContentType.INTEGER;
                case "Link": return FormFieldTemplateContentType.LINK;
                case "List": return FormFieldTemplateContentType.LIST;
                case "Location": return FormFieldTemplateContentType.LOCATION;
                case "PassFailNa": return FormFieldTemplateContentType.PASS_FAIL_NA;
                // "ProcessClientId" maps to CLIENT_ID, so the name on the wire differs from the
                // member name.
                case "ProcessClientId": return FormFieldTemplateContentType.CLIENT_ID;
                case "ReadOnlyDate": return FormFieldTemplateContentType.READ_ONLY_DATE;
                case "ReadOnlyDateTime": return FormFieldTemplateContentType.READ_ONLY_DATE_TIME;
                case "ReadOnlyDecimal": return FormFieldTemplateContentType.READ_ONLY_DECIMAL;
                case "ReadOnlyImage": return FormFieldTemplateContentType.READ_ONLY_IMAGE;
                // The member name READ_ONLY_INTEGRER must match its declared spelling.
                case "ReadOnlyInteger": return FormFieldTemplateContentType.READ_ONLY_INTEGRER;
                case "ReadOnlyText": return FormFieldTemplateContentType.READ_ONLY_TEXT;
                case "ReadOnlyTime": return FormFieldTemplateContentType.READ_ONLY_TIME;
                case "Signature": return FormFieldTemplateContentType.SIGNATURE;
                case "TeamList": return FormFieldTemplateContentType.TEAM_LIST;
                case "Text": return FormFieldTemplateContentType.TEXT;
                case "Time": return FormFieldTemplateContentType.TIME;
                case "UserList": return FormFieldTemplateContentType.USER_LIST;
                default: return FormFieldTemplateContentType.Unknown;
            }
        }
    }
}
