/*
 * Issue-field variant of the type-dispatching evaluator: the content type comes from the issue
 * field template, and the matching injected evaluator computes the percentage from the template
 * and history.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Issue
{
	internal class IssueFieldHistoryPercentageCompleteEvaluator : BaseItemFieldHistoryPercentageCompleteEvaluator
		<IIssueFieldTemplate, IssueFieldTemplateContentType, IIssueFieldHistory>
	{
		public IssueFieldHistoryPercentageCompleteEvaluator(
			IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IssueFieldTemplateContentType, IIssueFieldHistory>> evaluators) :
			base(evaluators)
		{
		}

		protected override IssueFieldTemplateContentType GetFieldContentType(IIssueFieldTemplate fieldTemplate)
		{
			return fieldTemplate.ContentType;
		}
	}
}
