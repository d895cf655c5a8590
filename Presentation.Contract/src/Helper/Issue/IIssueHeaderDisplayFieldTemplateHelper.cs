/*
 * Evaluates header display field templates for an issue. The generic overload yields an observable
 * of typed values, while attribute and text templates resolve directly to strings.
 */
using System;
using Business.Contract.Model.Issue;
using Presentation.Contract.Context;

namespace Presentation.Contract.Helper.Issue
{
    public interface IIssueHeaderDisplayFieldTemplateHelper
    {
        IObservable<TValue> EvaluateHeaderDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueHeaderDisplayFieldTemplate issueHeaderDisplayFieldTemplate);

        string EvaluateHeaderDisplayFieldTemplate(IIssueContext issueContext, IIssueAttributeHeaderDisplayFieldTemplate issueHeaderDisplayFieldTemplate);
        string EvaluateHeaderDisplayFieldTemplate(IIssueContext issueContext, IIssueTextHeaderDisplayFieldTemplate issueHeaderDisplayFieldTemplate);
    }
}
