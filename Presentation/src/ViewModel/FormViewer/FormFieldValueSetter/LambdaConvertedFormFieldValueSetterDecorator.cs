/*
 * Adapts a setter that takes one value type so that callers can pass another type. Each set call
 * first awaits a conversion of the input value. It then hands the converted value, with every
 * other argument unchanged, to the wrapped setter and returns that setter's result. Clearing needs
 * no value, so it is forwarded straight to the wrapped setter without any conversion.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Common.Extension;
using System;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    internal class LambdaConvertedFormFieldValueSetterDecorator<TInputValue, TConvertedValue> : IFormFieldValueSetter<TInputValue>
    {
        private readonly IFormFieldValueSetter<TConvertedValue> _innerFormFieldValueSetter;
        /// <summary>
        /// The conversion is always stored in its asynchronous form, so both constructors feed one
        /// code path in SetFieldValueAsync.
        /// </summary>
        private readonly Func<TInputValue, Task<TConvertedValue>> _conversionTaskFunction;

        /// <summary>
        /// Wraps a synchronous conversion in Task.FromResult. The wrapper is invoked inside the
        /// async SetFieldValueAsync, so an exception from the conversion surfaces through the
        /// returned task rather than at the call.
        /// </summary>
        public LambdaConvertedFormFieldValueSetterDecorator(
            IFormFieldValueSetter<TConvertedValue> innerFormFieldValueSetter,
            Func<TInputValue, TConvertedValue> conversionFunction)
            : this(innerFormFieldValueSetter, input => Task.FromResult(conversionFunction(input)))
        {
        }

        public LambdaConvertedFormFieldValueSetterDecorator(
            IFormFieldValueSetter<TConvertedValue> innerFormFieldValueSetter,
            Func<TInputValue, Task<TConvertedValue>> conversionTaskFunctionProvider)
        {
            innerFormFieldValueSetter.AssertNotNull(nameof(innerFormFieldValueSetter));
            conversionTaskFunctionProvider.AssertNotNull(nameof(conversionTaskFunctionProvider));

            _innerFormFieldValueSetter = innerFormFieldValueSetter;
            _conversionTaskFunction = conversionTaskFunctionProvider;
        }

        public Task<bool> ClearFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            System.Collections.Generic.IEnumerable<FormFieldWrapper> allFormFields,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null,
            IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            // The wrapped setter's task is returned directly, with no await or conversion.
            return _innerFormFieldValueSetter.ClearFieldValueAsync(form, formField, allFormFields, dataInputInfo, computationInfo, formFieldValueSetterSession);
        }

        public async Task<bool> SetFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            System.Collections.Generic.IEnumerable<FormFieldWrapper> allFormFields,
            TInputValue value,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo = null,
            IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            // The conversion finishes before the wrapped setter is called. A conversion that
            // throws therefore never reaches the wrapped setter or its session.
            var convertedValue = await _conversionTaskFunction(value);
            return await _innerFormFieldValueSetter.SetFieldValueAsync(form, formField, allFormFields, convertedValue, dataInputInfo, computationInfo, formFieldValueSetterSession);
        }
    }
}
