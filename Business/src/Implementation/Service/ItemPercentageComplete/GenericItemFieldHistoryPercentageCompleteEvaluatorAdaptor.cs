/*
 * Wraps a percentage-complete evaluator that has no content type so that it can be registered
 * under one field content type. The constructor stores the given type and evaluator, and
 * EvaluatePercentageComplete forwards both arguments unchanged, so one scoring rule can serve
 * several types through separate adaptors.
 */
using Business.Service.ItemPercentageComplete;
using Common.Extension;

namespace Business.Implementation.Service.ItemPercentageComplete
{
	internal class GenericItemFieldHistoryPercentageCompleteEvaluatorAdaptor<TFieldTemplate, TFieldContentType, TFieldHistory> :
		ITypedItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldContentType, TFieldHistory>
	{
		private readonly IItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldHistory> _itemFieldHistoryPercentageCompleteEvaluator;

		public GenericItemFieldHistoryPercentageCompleteEvaluatorAdaptor(
			TFieldContentType handlingFieldContentType,
			IItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldHistory> itemFieldHistoryPercentageCompleteEvaluator)
		{
			HandlingFieldContentType = handlingFieldContentType;
			_itemFieldHistoryPercentageCompleteEvaluator = itemFieldHistoryPercentageCompleteEvaluator;
		}

		/// <summary>
		/// The dispatching evaluator uses this as the dictionary key for the adaptor.
		/// </summary>
		public TFieldContentType HandlingFieldContentType { get; }

		public double? EvaluatePercentageComplete(TFieldTemplate fieldTemplate, TFieldHistory fieldHistory)
		{
			return _itemFieldHistoryPercentageCompleteEvaluator.EvaluatePercentageComplete(fieldTemplate, fieldHistory);
		}
	}
}
