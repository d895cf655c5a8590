/*
 * Builds the auto-fill behaviors for one issue field, which either keep the field's current value
 * or take a value copied from a history entry. CopiableIssueFieldAutoFillBehavior handles one
 * value: it shows the chosen value in its lazily created auto-fill view model and hands the real
 * write to an IFieldValueSetter. CompositeCopiableIssueFieldAutoFillBehavior wraps several of
 * these and pushes its own KeepOriginalValue flag down to each one. Call Init before use so that
 * the displayed values match the flag.
 */
using Business.Contract.Model.Issue.Field;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
	/// <summary>
	/// Shared ReactiveObject base, so that [Reactive] properties on the subclasses raise change
	/// notifications.
	/// </summary>
	internal abstract class BaseIssueFieldAutoFillBehavior : ReactiveObject, IIssueFieldAutoFillBehavior
	{
	}

	internal class CompositeCopiableIssueFieldAutoFillBehavior<THistory, TValue> : BaseIssueFieldAutoFillBehavior, ICopiableIssueFieldAutoFillBehavior, IInitializableIssueFieldAutoFillBehavior where THistory : IIssueFieldHistory
	{
		private readonly IEnumerable<CopiableIssueFieldAutoFillBehavior<THistory, TValue>> _behaviors;
		private readonly IErrorTracker _errorTracker;

		public CompositeCopiableIssueFieldAutoFillBehavior(
			IErrorTracker errorTracker,
			IEnumerable<CopiableIssueFieldAutoFillBehavior<THistory, TValue>> behaviors
		)
		{
			errorTracker.AssertNotNull(nameof(errorTracker));
			behaviors.AssertNotNull(nameof(behaviors));

			_errorTracker = errorTracker;
			// ToList materializes the sequence, so later loops always see the same behavior
			// instances.
			_behaviors = behaviors.ToList();

			// Changing the flag through the command also refreshes every child's displayed value;
			// errors from the command go through HandleException with the error tracker.
			SetKeepOriginalValueCommand = ReactiveCommand.Create((bool keepOriginalValue) =>
			{
				KeepOriginalValue = keepOriginalValue;

				UpdateValue();
			})
			.HandleException(_errorTracker);
		}

		[Reactive] public bool KeepOriginalValue { get; set; }
		public ReactiveCommand<bool, Unit> SetKeepOriginalValueCommand { get; }

		/// <summary>
		/// Returns false without writing when the original value is kept.
		/// </summary>
		public async Task<bool> TrySetCopiedValueAsync()
		{
			if (KeepOriginalValue) return false;

			// Every child is asked, even after one has succeeded, and the result is true if any
			// child wrote. With no children, WhenAll yields an empty array and the result is
			// false.
			return (await Task.WhenAll(
				_behaviors.Select(b => b.TrySetCopiedValueAsync())
			))
			.Any(i => i);
		}

		public IIssueFieldAutoFillBehavior Init(bool keepOriginalValue = false)
		{
			KeepOriginalValue = keepOriginalValue;

			UpdateValue();

			return this;
		}

		/// <summary>
		/// Sets each child's flag directly and bypasses the child's command, then makes the child
		/// refresh its view model.
		/// </summary>
		private void UpdateValue()
		{
			foreach (var behavior in _behaviors)
			{
				behavior.KeepOriginalValue = KeepOriginalValue;
				behavior.UpdateValue();
			}
		}
	}

	internal class CopiableIssueFieldAutoFillBehavior<THistory, TValue> : BaseIssueFieldAutoFillBehavior, ICopiableIssueFieldAutoFillBehavior, IInitializableIssueFieldAutoFillBehavior where THistory : IIssueFieldHistory
	{
		private readonly IErrorTracker _errorTracker;

		/// <summary>
		/// Value shown when the original is kept; it is captured once and never re-read.
		/// </summary>
		private readonly TValue _currentValue;
		private readonly THistory _historyToCopyFrom;
		private readonly Func<THistory, TValue> _valueExtractor;
		/// <summary>
		/// Created only on the first UpdateValue, because that call reads Value.
		/// </summary>
		private readonly Lazy<BaseIssueAutoFillFieldViewModel<TValue>> _issueAutoFillFieldViewModel;

		private readonly IFieldValueSetter _fieldValueSetter;

		public CopiableIssueFieldAutoFillBehavior(
			IErrorTracker errorTracker,
			TValue currentValue,
			THistory historyToCopyFrom,
			Func<THistory, TValue> valueExtractor,
			Lazy<BaseIssueAutoFillFieldViewModel<TValue>> issueAutoFillFieldViewModel,
			IFieldValueSetter fieldValueSetter
		)
		{
			_errorTracker = errorTracker;

			_currentValue = currentValue;
			_historyToCopyFrom = historyToCopyFrom;
			_valueExtractor = valueExtractor;
			_issueAutoFillFieldViewModel = issueAutoFillFieldViewModel;

			_fieldValueSetter = fieldValueSetter;

			SetKeepOriginalValueCommand = ReactiveCommand.Create((bool keepOriginalValue) =>
			{
				KeepOriginalValue = keepOriginalValue;

				UpdateValue();
			})
			.HandleException(_errorTracker);
		}

		[Reactive] public bool KeepOriginalValue { get; set; }

		public ReactiveCommand<bool, Unit> SetKeepOriginalValueCommand { get; }

		/// <summary>
		/// Only the setter writes to the real field; UpdateValue changes only the auto-fill view
		/// model.
		/// </summary>
		public Task<bool> TrySetCopiedValueAsync() => KeepOriginalValue
			? Task.FromResult(false)
			: _fieldValueSetter.TrySetCopiedValueAsync(_historyToCopyFrom);

		public IIssueFieldAutoFillBehavior Init(bool keepOriginalValue = false)
		{
			KeepOriginalValue = keepOriginalValue;

			UpdateValue();

			return this;
		}

		/// <summary>
		/// Example: with KeepOriginalValue false, the view model shows
		/// _valueExtractor(_historyToCopyFrom); with it true, the view model shows _currentValue.
		/// </summary>
		internal void UpdateValue() => _issueAutoFillFieldViewModel.Value.Value = KeepOriginalValue
			? _currentValue
			: _valueExtractor(_historyToCopyFrom);
	}
}
