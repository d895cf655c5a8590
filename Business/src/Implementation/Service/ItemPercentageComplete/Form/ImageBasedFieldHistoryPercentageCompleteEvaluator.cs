/*
 * Scores an image-based form field as 100 when its history is an image history with a non-null
 * value, and 0 otherwise, including a null history, which fails the type test.
 */
using Business.Contract.Model.Form.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Form
{
    internal class ImageBasedFieldHistoryPercentageCompleteEvaluator :
        IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory>
    {
        public double? EvaluatePercentageComplete(IFormFieldTemplate fieldTemplate, IFormFieldHistory fieldHistory)
        {
            if (!(fieldHistory is IImageFormFieldHistory imageFormFieldHistory) ||
                imageFormFieldHistory.Value == null)
            {
                return 0;
            }

            return 100;
        }
    }
}
