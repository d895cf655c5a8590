/*
 * Scores an issue field 100 when its history is an image history with a non-null value, and 0
 * otherwise, including when the history is null.
 */
using Business.Contract.Model.Issue.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Issue
{
	internal class ImageBasedFieldHistoryPercentageCompleteEvaluator :
		IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>
	{
		public double? EvaluatePercentageComplete(IIssueFieldTemplate fieldTemplate, IIssueFieldHistory fieldHistory)
		{
			if (!(fieldHistory is IImageIssueFieldHistory historyAsImage) || historyAsImage.Value == null)
				return 0;

			return 100;
		}
	}
}
