/*
 * Passes the base converter a table from the PascalCase strings "Attribute", "Field" and "Text" to
 * IssueDisplayFieldType. It uses the same keys as the header display field table and has no entry
 * for an unknown value.
 */
using Business.Contract.Model.Issue.Field;
using Common.Converter.EnumConverter;
using System;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Issue.Field
{
    class IssueDisplayFieldTemplateFieldTypeConverter : KeyValuePairEnumConverter<IssueDisplayFieldType>
    {
        public IssueDisplayFieldTemplateFieldTypeConverter() : base(
            new Dictionary<string, IssueDisplayFieldType>()
            {
                {"Attribute", IssueDisplayFieldType.Attribute },
                {"Field", IssueDisplayFieldType.Field},
                {"Text", IssueDisplayFieldType.Text}
            }
            )
        { }
    }
}
