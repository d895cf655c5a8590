/*
 * Parses form field template data types, written in PascalCase with the same spelling as the enum
 * members, into FormFieldTemplateDataType.
 */
using Business.Contract.Model.Form.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Form.Field
{
    class FormFieldTemplateDataTypeConverter : AbstractEnumConverter<FormFieldTemplateDataType>
    {
        /// <summary>
        /// A lower-case spelling such as "string", a null value, or any unlisted name returns
        /// Unknown through the default arm, so nothing is thrown.
        /// </summary>
        public override FormFieldTemplateDataType FromString(string value)
        {
            switch (value)
            {
                case "DateTime": return FormFieldTemplateDataType.DateTime;
                case "Decimal": return FormFieldTemplateDataType.Decimal;
                case "Image": return FormFieldTemplateDataType.Image;
                case "Number": return FormFieldTemplateDataType.Number;
                case "String": return FormFieldTemplateDataType.String;
                default: return FormFieldTemplateDataType.Unknown;
            }
        }
    }
}
