/*
 * Header display entry that shows fixed text instead of an attribute or a field.
 */
using System;

namespace Business.Contract.Model.Common.Item.Template
{
    public interface ITextHeaderDisplayFieldTemplate : IHeaderDisplayFieldTemplate
    {
        String Text { get; }
    }
}
