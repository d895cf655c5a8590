/*
 * Scores a form field as 100 when its history has a non-empty raw value, and 0 when the history is
 * null or its raw value is null or empty; the template is never read.
 */
using Business.Contract.Model.Form.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Form
{
    internal class NotEmptyFieldHistoryPercentageCompleteEvaluator :
        IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory>
    {
        public double? EvaluatePercentageComplete(IFormFieldTemplate fieldTemplate, IFormFieldHistory fieldHistory)
        {
            if (string.IsNullOrEmpty(fieldHistory?.RawValue))
            {
                return 0;
            }

            return 100;
        }
    }
}
