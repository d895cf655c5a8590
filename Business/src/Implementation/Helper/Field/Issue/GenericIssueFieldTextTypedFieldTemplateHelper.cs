/*
 * Binds the generic text helpers to issue templates and histories in two forms. One is a plain
 * helper for a chosen content type; the other also carries a serializer from an expected value
 * type.
 */
using Business.Contract.Model.Issue.Field;
using System;

namespace Business.Implementation.Helper.Field.Issue
{
    internal class GenericIssueFieldTextTypedFieldTemplateHelper :
        GenericTextTypedFieldTemplateHelper<IIssueFieldTemplate,
            IIssueFieldHistory,
            IssueFieldTemplateContentType>
    {
        public GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType handlingFieldContentType) :
            base(handlingFieldContentType)
        {
        }
    }

    internal class GenericIssueFieldTextTypedFieldTemplateHelper<TExpectedValue> : GenericTextTypedFieldTemplateHelper
        <IIssueFieldTemplate, IIssueFieldHistory, IssueFieldTemplateContentType, TExpectedValue>
    {
        /// <summary>
        /// The serializer returns a success flag together with the string, and it is passed
        /// unchanged to the base constructor.
        /// </summary>
        public GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType handlingFieldContentType,
            Func<TExpectedValue, (bool success, string value)> valueSerializer) : base(handlingFieldContentType,
            valueSerializer)
        {
        }
    }
}
