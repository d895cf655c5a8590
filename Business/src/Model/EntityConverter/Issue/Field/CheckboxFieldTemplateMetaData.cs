/*
 * Carries a checkbox field template's list of options, with the Weighting it inherits from the
 * shared base metadata class.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CheckboxFieldTemplateMetaData : IssueFieldTemplateMetaData, ICheckboxFieldTemplateMetaData
    {
        public IReadOnlyList<ICheckboxFieldTemplateOptionsElement> Options { get; set; }
    }
}
