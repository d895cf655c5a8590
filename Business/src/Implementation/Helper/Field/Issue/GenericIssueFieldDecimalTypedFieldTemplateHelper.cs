/*
 * Binds the generic decimal helper to issue templates and histories for the given content type.
 * Template metadata is reached through MetaData, and no history metadata selector is passed.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldDecimalTypedFieldTemplateHelper :
        GenericDecimalTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType,
            IIssueFieldTemplateMetaData>
    {
        public GenericIssueFieldDecimalTypedFieldTemplateHelper(IssueFieldTemplateContentType handlingFieldContentType)
            : base(handlingFieldContentType, t => t.MetaData)
        {
        }
    }
}
