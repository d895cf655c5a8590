/*
 * Evaluates issue display field templates against an issue context. A general template yields an
 * observable of typed values, and attribute and text templates resolve directly to strings. A
 * field template is read together with a field history and gives a single typed value.
 */
using System;
using Business.Contract.Model.Issue.Field;
using Presentation.Contract.Context;

namespace Presentation.Contract.Helper.Issue
{
    public interface IIssueDisplayFieldTemplateHelper
    {
        IObservable<TValue> EvaluateDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueDisplayFieldTemplate issueDisplayFieldTemplate);
        string EvaluateDisplayFieldTemplate(IIssueContext issueContext, Business.Contract.Model.Issue.Field.IIssueAttributeDisplayFieldTemplate issueDisplayFieldTemplate);
        string EvaluateDisplayFieldTemplate(IIssueContext issueContext, Business.Contract.Model.Issue.Field.IIssueTextDisplayFieldTemplate issueDisplayFieldTemplate);
        TValue EvaluateDisplayFieldTemplate<TValue>(IIssueContext issueContext, IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate, IIssueFieldHistory issueFieldHistory);
    }
}
