/*
 * Binds the generic integer helper to issue templates and histories for the content type chosen at
 * construction. No metadata selectors are supplied.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldIntegerTypedFieldTemplateHelper :
        GenericIntegerTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType>
    {
        public GenericIssueFieldIntegerTypedFieldTemplateHelper(IssueFieldTemplateContentType handlingFieldContentType)
            : base(handlingFieldContentType)
        {
        }
    }
}
