/*
 * Evaluates the percentage complete of one field history against its template, synchronously, as a
 * nullable double.
 */
namespace Business.Service.ItemPercentageComplete
{
    internal interface IItemFieldHistoryPercentageCompleteEvaluator<in TFieldTemplate, in TFieldHistory>
    {
        double? EvaluatePercentageComplete(
            TFieldTemplate   fieldTemplate,
            TFieldHistory    fieldHistory
        );
    }
}
