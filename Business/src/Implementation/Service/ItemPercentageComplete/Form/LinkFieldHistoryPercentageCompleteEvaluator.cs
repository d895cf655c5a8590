/*
 * Scores a link form field as 100 when its history metadata lists at least one linked document,
 * issue or process id, and 0 otherwise.
 */
using System.Linq;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Form
{
    internal class LinkFieldHistoryPercentageCompleteEvaluator :
        IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory>
    {
        public double? EvaluatePercentageComplete(IFormFieldTemplate fieldTemplate, IFormFieldHistory fieldHistory)
        {
            // A null history, or metadata of another type, fails the pattern match and scores 0.
            if (!(fieldHistory?.MetaData is ILinkFieldHistoryMetaData linkFieldHistoryMetaData))
            {
                return 0;
            }

            // Null id collections count as empty through the == true comparison.
            if (linkFieldHistoryMetaData.DocumentIds?.Any() == true ||
                linkFieldHistoryMetaData.IssueIds?.Any() == true ||
                linkFieldHistoryMetaData.ProcessIds?.Any() == true)
            {
                return 100;
            }

            return 0;
        }
    }
}
