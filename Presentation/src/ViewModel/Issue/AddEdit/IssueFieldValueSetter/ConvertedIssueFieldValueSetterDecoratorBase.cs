/*
 * Adapts a setter for one value type so it accepts another. SetFieldValueAsync converts the input
 * with the subclass's ConvertAsync, then forwards the converted value and every other argument to
 * the wrapped setter. Clearing needs no conversion and goes straight to the inner setter, so
 * whatever checks the inner setter makes apply to both paths.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Extension;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
	public abstract class ConvertedIssueFieldValueSetterDecoratorBase<TInputValue, TConvertedValue> : IIssueFieldValueSetter<TInputValue>
	{
		private readonly IIssueFieldValueSetter<TConvertedValue> _innerIssueFieldValueSetter;

		protected abstract Task<TConvertedValue> ConvertAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, TInputValue value);

		protected ConvertedIssueFieldValueSetterDecoratorBase(IIssueFieldValueSetter<TConvertedValue> innerIssueFieldValueSetter)
		{
			// A null inner setter fails at construction rather than on first use.
			innerIssueFieldValueSetter.AssertNotNull(nameof(innerIssueFieldValueSetter));

			_innerIssueFieldValueSetter = innerIssueFieldValueSetter;
		}

		/// <summary>
		/// Lets subclasses reach the wrapped setter, for example from inside ConvertAsync.
		/// </summary>
		protected IIssueFieldValueSetter<TConvertedValue> InnerIssueFieldValueSetter => _innerIssueFieldValueSetter;

		public Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
		{
			return _innerIssueFieldValueSetter.ClearFieldValueAsync(issueField, allIssueFields, dataInputInfo, computationInfo);
		}

		public async Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, TInputValue value, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
		{
			// Conversion runs before anything in the inner setter. If ConvertAsync throws, the
			// exception propagates from this method and the inner setter is never called.
			var convertedValue = await ConvertAsync(issueField, allIssueFields, value);
			return await _innerIssueFieldValueSetter.SetFieldValueAsync(issueField, allIssueFields, convertedValue, dataInputInfo, computationInfo);
		}
	}
}
