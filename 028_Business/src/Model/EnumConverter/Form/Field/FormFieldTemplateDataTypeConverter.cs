using Business.Contract.Model.Form.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Form.Field
{
    /// <summary>
    /// Converts form field data type codes. It uses the same five codes as the issue data type
    /// converter.
    /// </summary>
    class FormFieldTemplateDataTypeConverter : AbstractEnumConverter<FormFieldTemplateDataType>
    {
        public override FormFieldTemplateDataType FromString(string value)
        {
            switch (value)
            {
                case "DateTime": return FormFieldTemplateDataType.DATE_TIME;
                case "Decimal": return FormFieldTemplateDataType.DECIMAL;
                case "Image": return FormFieldTemplateDataType.IMAGE;
                case "Number": return FormFieldTemplateDataType.NUMBER;
                case "String": return FormFieldTemplateDataType.STRING;
                // Anything other than the five codes, including a differently cased code, gives
                // Unknown.
                default: return FormFieldTemplateDataType.Unknown;
            }
        }
    }
}
