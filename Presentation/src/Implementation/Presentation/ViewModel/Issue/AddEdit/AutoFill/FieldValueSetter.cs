/*
 * Applies a copied history value to one edit field. ValueWrapper carries either a value to set or
 * a request to clear. FieldValueSetter turns a history into that instruction and runs it through
 * the field's resolved value setter, together with the related field view models.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
	/// <summary>
	/// Pairs a FieldAction with a payload; for ClearValue the payload is default(T).
	/// </summary>
	internal struct ValueWrapper<T>
	{
		public ValueWrapper(FieldAction action, T value)
		{
			Action = action;
			Value = value;
		}

		public FieldAction Action { get; }
		public T Value { get; }
	}

	internal static class ValueWrapper
	{
		public static ValueWrapper<T> Set<T>(T value) => new ValueWrapper<T>(FieldAction.SetValue, value);
		/// <summary>
		/// Example: Clear&lt;int&gt;() carries ClearValue with 0, and that 0 is ignored because
		/// clearing never reads Value.
		/// </summary>
		public static ValueWrapper<T> Clear<T>() => new ValueWrapper<T>(FieldAction.ClearValue, default(T));
	}

	internal class FieldValueSetter<TFieldViewModel, TValue> : IFieldValueSetter where TFieldViewModel : BaseIssueEditFieldViewModel
	{
		private readonly TFieldViewModel _issueEditFieldViewModel;
		/// <summary>
		/// Passed to every set and clear call alongside the target field.
		/// </summary>
		private readonly IEnumerable<BaseIssueEditFieldViewModel> _allIssueEditFieldViewModels;
		private readonly IIssueFieldValueSetterResolver _issueFieldValueSetterResolver;
		private readonly Func<IIssueFieldHistory, ValueWrapper<TValue>> _valueExtractor;
		private readonly Func<IIssueFieldHistory, bool> _canSetValue;

		public FieldValueSetter(
			TFieldViewModel input,
			IEnumerable<BaseIssueEditFieldViewModel> issueFieldViewModelsToClear,
			IIssueFieldValueSetterResolver resolver,
			Func<IIssueFieldHistory, ValueWrapper<TValue>> fromCopyableHistoryValueConverter,
			Func<IIssueFieldHistory, bool> canSetValue = null
		)
		{
			_issueEditFieldViewModel = input;
			_allIssueEditFieldViewModels = issueFieldViewModelsToClear;
			_issueFieldValueSetterResolver = resolver;
			_valueExtractor = fromCopyableHistoryValueConverter;
			// Without a predicate, every history, null included, may be applied.
			_canSetValue = canSetValue ?? (_ => true);
		}

		/// <summary>
		/// Writes the copied value through the field's resolved value setter, so the usual
		/// value-setting path applies; the write is marked as auto-filled.
		/// </summary>
		public async Task<bool> TrySetCopiedValueAsync(IIssueFieldHistory history)
		{
			// A rejected history returns false before any setter is resolved.
			if (!_canSetValue(history)) return false;

			var fieldValueSetter = _issueFieldValueSetterResolver.GetIssueFieldValueSetter<TValue>(_issueEditFieldViewModel);
			// Tags the write as auto-fill; the second argument is left null.
			var dataInputInfo = new DataInputInfo(DataInputType.AutoFill, null);
			// A null history means the source issue has no value for the field: it is cleared.
			if (history == null) return await fieldValueSetter.ClearFieldValueAsync(_issueEditFieldViewModel, _allIssueEditFieldViewModels, dataInputInfo);
			var valueContainer = _valueExtractor(history);

			switch (valueContainer.Action)
			{
				case FieldAction.SetValue:
					// A SetValue whose payload is null writes nothing and reports false; it does
					// not clear the field.
					if (valueContainer.Value == null) return false;

					return await fieldValueSetter.SetFieldValueAsync(_issueEditFieldViewModel, _allIssueEditFieldViewModels, valueContainer.Value, dataInputInfo);

				case FieldAction.ClearValue:
					return await fieldValueSetter.ClearFieldValueAsync(_issueEditFieldViewModel, _allIssueEditFieldViewModels, dataInputInfo);

				// Unknown actions count as success, so they stop further fallback.
				default: return true;
			}
		}
	}
}
