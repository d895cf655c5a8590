/*
 * Scores a link issue field 100 when its history metadata is link metadata that lists at least one
 * document, issue or process id, and 0 otherwise.
 */
using System.Linq;
using Business.Contract.Model.Issue.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Issue
{
	internal class LinkFieldHistoryPercentageCompleteEvaluator :
		IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>
	{
		public double? EvaluatePercentageComplete(IIssueFieldTemplate fieldTemplate, IIssueFieldHistory fieldHistory)
		{
			if (!(fieldHistory?.MetaData is Business.Contract.Model.Common.Field.History.MetaData.ILinkFieldHistoryMetaData metaData))
				return 0;

			// A null id collection counts as empty through the ?? false.
			var hasContent = (metaData.DocumentIds?.Any() ?? false) || (metaData.IssueIds?.Any() ?? false) ||
							 (metaData.ProcessIds?.Any() ?? false);
			return hasContent ? 100 : 0;
		}
	}
}
