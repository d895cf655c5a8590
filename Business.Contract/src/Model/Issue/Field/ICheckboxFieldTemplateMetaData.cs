/*
 * Metadata for checkbox issue field templates, giving the ordered, read-only list of option
 * elements the field offers.
 */
using Business.Contract.Model.Preset;
using System.Collections.Generic;

namespace Business.Contract.Model.Issue.Field
{
    public interface ICheckboxFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
        IReadOnlyList<ICheckboxFieldTemplateOptionsElement> Options { get; }
    }
}
