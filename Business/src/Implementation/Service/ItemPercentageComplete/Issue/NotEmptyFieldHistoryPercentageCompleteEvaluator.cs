/*
 * Scores an issue field 100 when its history has a non-empty raw value, and 0 otherwise; a null
 * history scores 0.
 */
using Business.Contract.Model.Issue.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Issue
{
	internal class NotEmptyFieldHistoryPercentageCompleteEvaluator : 
		IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>
	{
		public double? EvaluatePercentageComplete(IIssueFieldTemplate fieldTemplate, IIssueFieldHistory fieldHistory)
		{
			if (string.IsNullOrEmpty(fieldHistory?.RawValue))
				return 0;

			return 100;
		}
	}
}
