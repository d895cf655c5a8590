/*
 * Passes the base converter a table from "Attribute", "Field" and "Text" to
 * HeaderDisplayFieldType. These are the same keys as the issue display field type table, and no
 * key maps to an unknown value.
 */
using Business.Contract.Model.Common.Item.Template;
using Common.Converter.EnumConverter;
using System;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Issue
{
    class HeaderDisplayFieldTypeConverter : KeyValuePairEnumConverter<HeaderDisplayFieldType>
    {
        public HeaderDisplayFieldTypeConverter() : base(
            new Dictionary<string, HeaderDisplayFieldType>()
            {
                {"Attribute", HeaderDisplayFieldType.Attribute },
                {"Field", HeaderDisplayFieldType.Field},
                {"Text", HeaderDisplayFieldType.Text}
            }
            )
        { }
    }
}
