/*
 * Parses issue field template data types into IssueFieldTemplateDataType, using the same five
 * PascalCase strings as the form field template converter.
 */
using Business.Contract.Model.Issue.Field;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Issue.Field
{
    class IssueFieldTemplateDataTypeConverter : AbstractEnumConverter<IssueFieldTemplateDataType>
    {
        /// <summary>
        /// The match is case-sensitive. Null, lower-case forms such as "decimal", or unlisted names
        /// fall to the default arm and yield Unknown.
        /// </summary>
        public override IssueFieldTemplateDataType FromString(string value)
        {
            switch (value)
            {
                case "DateTime": return IssueFieldTemplateDataType.DateTime;
                case "Decimal": return IssueFieldTemplateDataType.Decimal;
                case "Image": return IssueFieldTemplateDataType.Image;
                case "Number": return IssueFieldTemplateDataType.Number;
                case "String": return IssueFieldTemplateDataType.String;
                default: return IssueFieldTemplateDataType.Unknown;
            }
        }
    }
}
