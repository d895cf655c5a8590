/*
 * Binds the generic pass/fail/N/A helper to issue templates and histories. The content type is
 * fixed to PassFailNa, and the injected IEnumConverter<PassFailNa> is passed to the base.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldPassFailNaTypedFieldTemplateHelper :
        GenericPassFailNaTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType>
    {
        public GenericIssueFieldPassFailNaTypedFieldTemplateHelper(IEnumConverter<PassFailNa> passFailNaEnumConverter)
            : base(IssueFieldTemplateContentType.PassFailNa, passFailNaEnumConverter)
        {
        }
    }
}
