/*
 * Adds the handled content type, typed by the second generic parameter, to the field history
 * percentage-complete evaluator contract.
 */
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete
{
    internal interface ITypedItemFieldHistoryPercentageCompleteEvaluator<
        TFieldTemplate,
        TFieldContentType,
        TFieldHistory
    > : IItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldHistory>
    {
        TFieldContentType HandlingFieldContentType { get; }
    }
}
