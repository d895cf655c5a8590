using Business.Contract.Model.Issue.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Issue.Field
{
    /// <summary>
    /// Converts issue field data type codes with exact, case-sensitive matching.
    /// </summary>
    class IssueFieldTemplateDataTypeConverter : AbstractEnumConverter<IssueFieldTemplateDataType>
    {
        public override IssueFieldTemplateDataType FromString(string value)
        {
            switch (value)
            {
                case "DateTime": return IssueFieldTemplateDataType.DATE_TIME;
                case "Decimal": return IssueFieldTemplateDataType.DECIMAL;
                case "Image": return IssueFieldTemplateDataType.IMAGE;
                case "Number": return IssueFieldTemplateDataType.NUMBER;
                case "String": return IssueFieldTemplateDataType.STRING;
                // Codes such as "Date" or "Integer" are content types, not data types, so they
                // give Unknown here.
                default: return IssueFieldTemplateDataType.Unknown;
            }
        }
    }
}
