/*
 * Binds the generic time helper to issue templates, issue histories and their metadata types, and
 * fixes both the content type it handles and how each kind of metadata is reached.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract.Helper;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldTimeTypedFieldTemplateHelper :
        GenericTimeTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType,
            IIssueFieldTemplateMetaData,
            IIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// The history selector uses ?., so a null history yields null metadata; the template
        /// selector reads MetaData directly and expects a template.
        /// </summary>
        public GenericIssueFieldTimeTypedFieldTemplateHelper(ICultureInfoHelper cultureInfoHelper,
            IssueFieldTemplateContentType handlingFieldContentType) : base(cultureInfoHelper,
            handlingFieldContentType, t => t.MetaData, h => h?.MetaData)
        {
        }
    }
}
