/*
 * Picks a per-content-type percentage-complete evaluator for a field and forwards the call to it.
 * Subclasses supply GetFieldContentType to read the type from the template, and the constructor
 * indexes the injected evaluators by the type each one reports as handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Service.ItemPercentageComplete;
using Common.Extension;

namespace Business.Implementation.Service.ItemPercentageComplete
{
	internal abstract class BaseItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldContentType, TFieldHistory> :
		IItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldHistory>
		where TFieldContentType : Enum
	{
		private readonly IDictionary<TFieldContentType, ITypedItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldContentType, TFieldHistory>> _evaluators;

		protected BaseItemFieldHistoryPercentageCompleteEvaluator(
			IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<TFieldTemplate, TFieldContentType, TFieldHistory>> evaluators)
		{
			evaluators.AssertNotNull(nameof(evaluators));

			// If two evaluators report the same content type, ToDictionary throws, so each type
			// can be registered only once.
			_evaluators = evaluators.ToDictionary(e => e.HandlingFieldContentType, e => e);
		}

		protected abstract TFieldContentType GetFieldContentType(TFieldTemplate fieldTemplate);

		public double? EvaluatePercentageComplete(TFieldTemplate fieldTemplate, TFieldHistory fieldHistory)
		{
			var type = GetFieldContentType(fieldTemplate);

			// An unregistered type throws instead of returning null.
			if (!_evaluators.TryGetValue(type, out var evaluator))
				throw new Exception($@"No evaluator registered to evalue percentage complete of field type: {type}");

			return evaluator.EvaluatePercentageComplete(fieldTemplate, fieldHistory);
		}
	}
}
