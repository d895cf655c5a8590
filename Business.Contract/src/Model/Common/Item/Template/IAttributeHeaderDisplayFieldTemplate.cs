/*
 * Header display entry for an enum attribute; the Enum constraint allows only enum types as
 * TAttribute.
 */
using System;

namespace Business.Contract.Model.Common.Item.Template
{
    public interface IAttributeHeaderDisplayFieldTemplate<TAttribute> : IHeaderDisplayFieldTemplate where TAttribute : Enum
    {
        TAttribute Attribute { get; }
    }
}
