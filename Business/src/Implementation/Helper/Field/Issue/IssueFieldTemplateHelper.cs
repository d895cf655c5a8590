/*
 * Issue-field version of the shared field template helper. It hands the injected typed helpers for
 * issue templates and histories to BaseFieldTemplateHelper, and implements GetFieldContentType by
 * reading the issue template's ContentType property.
 */
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Helper.Field;
using System.Collections.Generic;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class IssueFieldTemplateHelper : BaseFieldTemplateHelper
        <IIssueFieldTemplate, IIssueFieldHistory, IssueFieldTemplateContentType>, IIssueFieldTemplateHelper
    {
        public IssueFieldTemplateHelper(
            IEnumerable<ITypedFieldTemplateHelper<IIssueFieldTemplate, IIssueFieldHistory, IssueFieldTemplateContentType>
            > helpers) : base(helpers)
        {
        }

        protected override IssueFieldTemplateContentType GetFieldContentType(IIssueFieldTemplate fieldTemplate) =>
            fieldTemplate.ContentType;
    }
}
