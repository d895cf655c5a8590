/*
 * Tags which header display variant an entry is: attribute, field or text.
 */
using System;

namespace Business.Contract.Model.Common.Item.Template
{
    public enum HeaderDisplayFieldType
    {
        Unknown,

        Attribute,

        Field,

        Text
    }
}
