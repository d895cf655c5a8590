/*
 * Checkbox field template metadata with an ordered, indexable options list, where each option
 * holds one string value.
 */
using System.Collections.Generic;

namespace Business.Contract.Model.Form.Field
{
    public interface ICheckboxFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        IReadOnlyList<ICheckboxFieldTemplateOptionsElement> Options { get; }
    }

    public interface ICheckboxFieldTemplateOptionsElement
    {
        string Value { get; }
    }
}
