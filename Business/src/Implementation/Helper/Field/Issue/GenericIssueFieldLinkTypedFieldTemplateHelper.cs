/*
 * Binds the generic link helper to issue templates. The content type is always
 * IssueFieldTemplateContentType.Link, so callers pass none; template metadata is read through
 * MetaData.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldLinkTypedFieldTemplateHelper :
        GenericLinkTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType,
            IIssueFieldTemplateMetaData>
    {
        public GenericIssueFieldLinkTypedFieldTemplateHelper() : base(IssueFieldTemplateContentType.Link,
            t => t.MetaData)
        {
        }
    }
}
