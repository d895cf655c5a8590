/*
 * Defines the shared flow for writing a value into an issue edit field view model or clearing it.
 * Each public method returns false at once for a field that is not editable. Otherwise it suspends
 * the field's value-changed reset observers and its history-difference observable, then calls the
 * protected type-specific overload. On success it stores the computation info on the field's
 * isolation container. A faulted or canceled inner task becomes false. Subclasses use
 * CheckTypeAndCast to reach their concrete field type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.Extension;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
	public abstract partial class BaseIssueFieldValueSetter<TIssueFieldValue> : IIssueFieldValueSetter<TIssueFieldValue>
	{
		/// <summary>
		/// Type-specific clear. The public overload wraps it with the editability check and the
		/// observer suspension.
		/// </summary>
		/// <summary>
		/// Setters are picked by the field's content type, so a field view model of another type
		/// is a wiring fault and throws.
		/// </summary>
		protected static TIssueField CheckTypeAndCast<TIssueField>(BaseIssueEditFieldViewModel issueField)
			where TIssueField : BaseIssueEditFieldViewModel
		{
			if (issueField is TIssueField typedIssueField)
			{
				return typedIssueField;
			}

			// A null field also ends up here, because `is` fails on null. The message then has an
			// empty type name.
			throw new ArgumentException($"{issueField?.GetType().Name} is not a {typeof(TIssueField).Name}.", nameof(issueField));
		}

		protected abstract Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo);

		public Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
		{
			// Read-only fields are left untouched and report false without the subclass being
			// called.
			if (!issueField.IsEditable)
			{
				return Task.FromResult(false);
			}

			// Both suspensions are disposed as soon as the continuation task is returned, so they
			// cover the synchronous part of the inner call.
			using (issueField.SuspendValueChangedResetObservers())
			using (issueField.SuspendCurrentValueIsDifferentFromLatestHistoryObservable())
			{
				return ClearFieldValueAsync(issueField, allIssueFields, dataInputInfo).ContinueWith(t =>
				{
					// Faults and cancellation both map to false. Reading t.Exception marks the
					// fault as observed, so it does not surface to the caller.
					if (t.Exception != null || t.IsCanceled)
					{
						return false;
					}
					// This runs whenever the inner task completes normally, even when it returned
					// false for an unchanged value. A null argument overwrites any earlier
					// computation info.
					issueField.IsolationContainer.ComputationInfo = computationInfo;

					return t.Result;
				});
			}
		}

		protected abstract Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, TIssueFieldValue value, IDataInputInfo dataInputInfo);

		public Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, TIssueFieldValue value, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
		{
			// Uses the same editability gate, suspensions and result mapping as
			// ClearFieldValueAsync.
			if (!issueField.IsEditable)
			{
				return Task.FromResult(false);
			}

			using (issueField.SuspendValueChangedResetObservers())
			using (issueField.SuspendCurrentValueIsDifferentFromLatestHistoryObservable())
			{
				return SetFieldValueAsync(issueField, allIssueFields, value, dataInputInfo).ContinueWith(t =>
				{
					if (t.Exception != null || t.IsCanceled)
					{
						return false;
					}
					issueField.IsolationContainer.ComputationInfo = computationInfo;

					return t.Result;
				});
			}
		}
	}
}
