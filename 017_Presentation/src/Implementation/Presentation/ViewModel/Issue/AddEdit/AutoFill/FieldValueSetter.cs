using Business.Contract.Model.Issue.Field;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using ReactiveUI;
using System.Reactive.Linq;
using Presentation.Extension;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
	/// <summary>
	/// Carries the intended action separately from the value, so clearing a field differs from
	/// setting it to a null or default value.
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
		public static ValueWrapper<T> Clear<T>() => new ValueWrapper<T>(FieldAction.ClearValue, default(T));
	}

	internal class FieldValueSetter<TFieldViewModel, TValue> : IFieldValueSetter where TFieldViewModel : BaseIssueEditFieldViewModel
	{
		private readonly TFieldViewModel _issueEditFieldViewModel;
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
			// A missing predicate accepts every history entry.
			_canSetValue = canSetValue ?? (_ => true);
		}

		public async Task<bool> TrySetCopiedValueAsync(IIssueFieldHistory history)
		{
			// Lookup is tried first; the plain copy runs only when lookup returns false, including
			// the case where the field is not a lookup field.
			return await TrySetLookupFieldAsync() || TrySetNonLookupField();


			async Task<bool> TrySetLookupFieldAsync()
			{
				var canLookupForValue = _issueEditFieldViewModel.LookupType == LookupType.LookupValue;
				if (!canLookupForValue) return false;

				var lookupInfoResult = await _issueFieldValueSetterResolver.LookupValueGetter.GetValueAsync(
					_issueEditFieldViewModel.AssociatedIssueFieldTemplate,
					_allIssueEditFieldViewModels,
					history
				);

				return await lookupInfoResult.Match(
					success: async valueInfo =>
					{
						var (lookupIssueFieldTemplate, lookupIssueFieldHistories) = valueInfo;

						// Used as the option text only when the configurator gives no
						// configuration title.
						var lookupTitle = I18NExtension.Format(Strings.IssueEditLookupFieldValueNotFound, lookupIssueFieldTemplate.Title);

						(bool hasValue, string lookupConfigurationTitle, ValueWrapper<TValue> valueContainer) = await _issueFieldValueSetterResolver
						   .LookupFieldConfigurator
						   .TrySetValueAsync(
							   lookupIssueFieldTemplate.IssueFieldConfiguration.Title,
							   lookupIssueFieldHistories,
							   _valueExtractor
						   );

						SetLookupValue(valueContainer, lookupConfigurationTitle ?? lookupTitle);

						return hasValue;
					},
					failure: async _ =>
					{
						var fieldTitle = _issueEditFieldViewModel.AssociatedIssueFieldTemplate.Title;
						var title = I18NExtension.Format(Strings.IssueEditNoLookupFieldValueFound, fieldTitle);

						var hasValue = await SetNoLookupFieldValueAsync(title);

						return hasValue;
					}
				);
			}

			// The copied marker is shown only for fields with no lookup type at all.
			bool TrySetNonLookupField() => TrySetHistoryValue(history, _issueEditFieldViewModel.LookupType == LookupType.None);

			async Task<bool> SetNoLookupFieldValueAsync(string title)
			{
				var noLookupInfo = await _issueFieldValueSetterResolver
					.NoLookupFieldConfigurator
					.TrySetValueAsync(_valueExtractor);

				(bool hasValue, ValueWrapper<TValue> valueContainer) = noLookupInfo;

				SetLookupValue(valueContainer, title);

				return hasValue;
			}

			bool TrySetHistoryValue(IIssueFieldHistory issueFieldHistory, bool showOption)
			{
				if (!_canSetValue(issueFieldHistory)) return false;

				var valueContainer = _valueExtractor(issueFieldHistory);

				return SetValue(valueContainer, showOption);
			}

			bool SetValue(ValueWrapper<TValue> valueContainer, bool showOption = false)
			{
				switch (valueContainer.Action)
				{
					case FieldAction.SetValue:
						// A null value is treated as nothing to set and returns false, leaving the
						// field unchanged.
						var hasValueBool = valueContainer.Value != null;

						if (!hasValueBool) return false;

						_issueEditFieldViewModel.Val = valueContainer.Value;

						// Boolean values never get the copied marker.
						if (showOption && !(valueContainer.Value is bool))
						{
							_issueEditFieldViewModel.ShowOption = true;
							_issueEditFieldViewModel.Option = Strings.IssueEditCopiedField;
						}

						break;

					case FieldAction.ClearValue:
						_issueEditFieldViewModel.Val = default(TValue);
						break;

					default: break;
				}

				// Clear and unknown actions count as success, so they stop further fallback.
				return true;
			}

			bool SetLookupValue(ValueWrapper<TValue> valueContainer, string lookupOption)
			{
				switch (valueContainer.Action)
				{
					case FieldAction.SetValue:
						var hasValueBool = valueContainer.Value != null;

						if (!hasValueBool) return false;

						_issueEditFieldViewModel.Val = valueContainer.Value;
						_issueEditFieldViewModel.ShowOption = true;
						_issueEditFieldViewModel.Option = lookupOption;

						break;

					case FieldAction.ClearValue:
						_issueEditFieldViewModel.Val = default(TValue);
						break;

					default: break;
				}

				return true;
			}
		}
	}
}
