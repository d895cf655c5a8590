/*
 * Adapts a setter that takes one value type so callers can feed it another. SetFieldValueAsync
 * awaits the stored conversion, then forwards the converted value to the wrapped setter, along
 * with the same field, field list, input info and computation info, and returns that setter's
 * result unchanged. ClearFieldValueAsync skips conversion and delegates directly. Both
 * constructors store an asynchronous conversion, so setting follows a single code path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Extension;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    // Allows a composable IIssueFieldValueSetter<FromType> to be constructed from an existing
    // IIssueFieldValueSetter<ToType>, by providing a conversion function FromType ==> ToType
    internal class LambdaConvertedIssueFieldValueSetterDecorator<TInputValue, TConvertedValue> : IIssueFieldValueSetter<TInputValue>
    {
        private readonly IIssueFieldValueSetter<TConvertedValue> _innerIssueFieldValueSetter;

        // determines how to convert from our input type (TInputValue) to the one inner decorator understands (TConvertedValue)
        private readonly Func<TInputValue, Task<TConvertedValue>> _conversionTaskFunction;

        /// <summary>
        /// Wraps a synchronous conversion in an already completed task; the conversion still runs
        /// on each SetFieldValueAsync call, not here.
        /// </summary>
        public LambdaConvertedIssueFieldValueSetterDecorator(IIssueFieldValueSetter<TConvertedValue> innerIssueFieldValueSetter,
            Func<TInputValue, TConvertedValue> conversionFunction) : this(innerIssueFieldValueSetter,
            input => Task.FromResult(conversionFunction(input)))
        {
        }

        public LambdaConvertedIssueFieldValueSetterDecorator(IIssueFieldValueSetter<TConvertedValue> innerIssueFieldValueSetter,
            Func<TInputValue, Task<TConvertedValue>> conversionTaskFunctionProvider)
        {
            // Both arguments are checked up front so a null shows up at construction rather than
            // on the first set or clear.
            innerIssueFieldValueSetter.AssertNotNull(nameof(innerIssueFieldValueSetter));
            conversionTaskFunctionProvider.AssertNotNull(nameof(conversionTaskFunctionProvider));

            _innerIssueFieldValueSetter = innerIssueFieldValueSetter;
            _conversionTaskFunction = conversionTaskFunctionProvider;
        }
        
        public Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
        {
            // Clearing takes no input value, so nothing is converted.
            return _innerIssueFieldValueSetter.ClearFieldValueAsync(issueField, allIssueFields, dataInputInfo, computationInfo);
        }

        public async Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            TInputValue value, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null)
        {
            // An exception from the conversion propagates and the inner setter is not called.
            var convertedValue = await _conversionTaskFunction(value);

            return await _innerIssueFieldValueSetter.SetFieldValueAsync(issueField, allIssueFields,
                convertedValue, dataInputInfo, computationInfo);
        }

    }

}
